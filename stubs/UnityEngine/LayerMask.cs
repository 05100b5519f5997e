// Stands in for UnityEngine.LayerMask: Unity's built-in layer names plus the project's own, in the
// order the project's tag manager would list them (the project's layers start at 8).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "HallGameList" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
    }
}
