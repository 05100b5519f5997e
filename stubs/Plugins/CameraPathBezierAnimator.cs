// Stands in for CameraPathBezierAnimator of the Camera Path Animator asset (Unity store): plays the
// camera along a path set in the scene. The path's points are scene art, so Play and Stop only
// keep whether the path is playing; a pass (forward in once mode, backward in reverse mode from
// where Seek put it) lasts pathTime seconds of game time, with the started and finished events.
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour
{
    public enum modes { once, loop, reverse, reverseLoop, pingPong }

    public delegate void AnimationStartedEventHandler();
    public delegate void AnimationFinishedEventHandler();

    public event AnimationStartedEventHandler AnimationStarted;
    public event AnimationFinishedEventHandler AnimationFinished;

    public bool playOnStart;
    public modes mode = modes.once;
    /// <summary>Seconds one pass along the path takes.</summary>
    public float pathTime = 1f;

    float percentage;

    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
        if (AnimationStarted != null) AnimationStarted();
    }

    public void Stop() { isPlaying = false; }

    public void Seek(float value) { percentage = Mathf.Clamp01(value); }

    void Update()
    {
        if (!isPlaying || (mode != modes.once && mode != modes.reverse)) return;
        percentage += (mode == modes.reverse ? -1f : 1f) * Time.deltaTime / pathTime;
        if (percentage > 0f && percentage < 1f) return;
        percentage = Mathf.Clamp01(percentage);
        isPlaying = false;
        if (AnimationFinished != null) AnimationFinished();
    }
}
