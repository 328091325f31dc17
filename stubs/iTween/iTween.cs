// Stands in for the iTween tweening script: a placeholder that sets each tween's end value at once.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, linear, spring, punch }

    // Moves to args["position"] (world space) and sends args["oncomplete"] to the object.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (args.Contains("position")) target.transform.position = (Vector3)args["position"];
        if (args.Contains("oncomplete"))
            target.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) { target.transform.localScale = scale; }

    // A shake ends where it started.
    public static void ShakePosition(GameObject target, Vector3 amount, float time) { }
}
