/*
 * An empty MonoBehaviour that declares only a public parameterless constructor.
 */
using UnityEngine;
using Tools;
using UnityEngine.UI;
using MiniJSON;

public class HallMissionWindow : MonoBehaviour
{
    public HallMissionWindow() { }
}
