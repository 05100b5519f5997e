// Stands in for Thinksquirrel's Camera Shake asset (CameraShake): a component on a camera; the static
// Shake moves every enabled shaker's camera back and forth numberOfShakes times, then puts it back.
// Nothing is rendered, so the shake shows only in the camera's position. Called members only.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    static readonly List<CameraShake> shakers = new List<CameraShake>();
    bool shaking;

    public static bool isShaking
    {
        get { return shakers.Exists(s => s.shaking); }
    }

    void OnEnable() { shakers.Add(this); }

    void OnDisable() { shakers.Remove(this); }

    public static void Shake(int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, float decay = 0.2f, float guiShakeModifier = 1f, bool multiplyByTimeScale = true)
    {
        foreach (CameraShake s in shakers.ToArray())
            if (!s.shaking) s.StartCoroutine(s.DoShake(numberOfShakes, Vector3.Scale(shakeAmount, Vector3.one * distance), speed, decay));
    }

    IEnumerator DoShake(int count, Vector3 amount, float speed, float decay)
    {
        shaking = true;
        Vector3 start = transform.localPosition;
        for (int i = 0; i < count; i++)
        {
            transform.localPosition = start + (i % 2 == 0 ? amount : -amount);
            amount *= 1f - decay;
            yield return new WaitForSeconds(1f / Mathf.Max(speed, 1f));
        }
        transform.localPosition = start;
        shaking = false;
    }
}
