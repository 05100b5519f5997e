// Stands in for iTween (a Unity-store tween plugin): MoveTo with a Hashtable of position, time, easeType
// (linear), islocal and oncomplete. The tween is a component on the target that moves it each frame in
// game time and, at the end, sends the oncomplete message to the target, as iTween does.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    Vector3 from;
    Vector3 to;
    float time;
    float elapsed;
    bool isLocal;
    string onComplete;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
        tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
        tween.to = (Vector3)args["position"];
        tween.time = args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        tween.onComplete = args["oncomplete"] as string;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        Vector3 position = Vector3.Lerp(from, to, t);
        if (isLocal) transform.localPosition = position; else transform.position = position;
        if (t < 1f) return;
        Destroy(this);
        if (onComplete != null) gameObject.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
    }
}
