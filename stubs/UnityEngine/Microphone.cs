// Stands in for UnityEngine.Microphone: one device that records silence. Start gives a clip of the
// asked length; the record position advances with game time until End or the clip's end.
namespace UnityEngine
{
    public static class Microphone
    {
        static AudioClip clip;
        static bool loop;
        static float startedAt;
        static bool recording;

        public static string[] devices => new[] { "Microphone" };

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            Microphone.loop = loop;
            startedAt = Time.time;
            recording = true;
            return clip;
        }

        public static bool IsRecording(string deviceName)
        {
            if (recording && !loop && Time.time - startedAt >= clip.length) recording = false;
            return recording;
        }

        public static int GetPosition(string deviceName)
        {
            if (!IsRecording(deviceName)) return 0;
            int position = (int)((Time.time - startedAt) * clip.frequency);
            return loop ? position % clip.samples : position;
        }

        public static void End(string deviceName) { recording = false; }
    }
}
