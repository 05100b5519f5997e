// Stands in for UnityEngine.AudioLowPassFilter: holds its cutoff frequency; nothing is heard.
namespace UnityEngine
{
    public sealed class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
    }
}
