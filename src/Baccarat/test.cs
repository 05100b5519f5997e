/*
 * Two seconds after Start, switches Unity's quality level to the one named "Simple", applying
 * expensive changes, if such a level exists. It then sets 8x MSAA either way.
 */
using System;
using UnityEngine;

namespace Baccarat
{
    public class test : MonoBehaviour
    {
        public Transform tf;
        private void Start()
        {
            // Invoke finds hello by name, so renaming that method breaks the call silently.
            Invoke("hello", 2f);
        }
        void hello()
        {
            String[] names = QualitySettings.names;
            for (int i = 0; i < names.Length; i++)
            {
                if (string.Equals(names[i], "Simple"))
                {
                    QualitySettings.SetQualityLevel(i, true);
                    break;
                }
            }
            QualitySettings.antiAliasing = 8;
        }
    }
}
