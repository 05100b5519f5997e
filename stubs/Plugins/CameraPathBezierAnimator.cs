// Stands in for CameraPathBezierAnimator of the Camera Path Animator asset (Unity store): plays the
// camera along a path set in the scene. The path's points are scene art, so Play and Stop only
// keep whether the path is playing.
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour
{
    public bool isPlaying { get; private set; }

    public void Play() { isPlaying = true; }

    public void Stop() { isPlaying = false; }
}
