using System.Collections;
using UnityEngine;

/// <summary>
/// Scales a model to a target scale over one second, the curve giving the share of the way done
/// at each moment (0 = start scale, 1 = target). Lives on its own object, made on first use.
/// </summary>
public class ModelScaler : MonoBehaviour
{
    private static ModelScaler _instance;

    public static ModelScaler instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameObject("ModelScaler").AddComponent<ModelScaler>();
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void ScaleMode(GameObject model, Vector3 targetScale, AnimationCurve curve)
    {
        StartCoroutine(Scale(model.transform, model.transform.localScale, targetScale, curve));
    }

    private IEnumerator Scale(Transform model, Vector3 from, Vector3 to, AnimationCurve curve)
    {
        float t = 0f;
        while (t < 1f)
        {
            t = Mathf.Min(1f, t + Time.deltaTime);
            if (model == null)
                yield break;
            model.localScale = Vector3.Lerp(from, to, curve.Evaluate(t));
            yield return null;
        }
    }
}
