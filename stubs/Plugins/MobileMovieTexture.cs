// Stands in for Mobile Movie Texture (MMT.MobileMovieTexture, a Unity-store video plugin): it holds
// the movie path and play state and plays nothing. Called members only.
using UnityEngine;

namespace MMT
{
    public class MobileMovieTexture : MonoBehaviour
    {
        public string Path { get; set; }
        public bool AbsolutePath { get; set; }
        public float PlaySpeed { get; set; } = 1f;
        public bool IsPlaying { get; private set; }

        public void CreateMovie() { }
        public void Play() { IsPlaying = true; }
        public void Stop() { IsPlaying = false; }
    }
}
