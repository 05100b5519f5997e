// Stands in for the UnityEngine.Rendering namespace: its shadow-casting mode, so `using UnityEngine.Rendering` resolves.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
