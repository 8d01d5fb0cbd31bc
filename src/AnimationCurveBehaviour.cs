using System.Collections;
using UnityEngine;

/// <summary>
/// Plays this object's local scale from one value to another along a curve over Duration seconds;
/// Revert plays it back.
/// </summary>
public class AnimationCurveBehaviour : MonoBehaviour
{
    public float Duration = 0.3f;
    public AnimationCurve Curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public Vector3 From = Vector3.zero;
    public Vector3 To = Vector3.one;

    public void StartAnimate()
    {
        Play(From, To);
    }

    public void Revert()
    {
        Play(To, From);
    }

    void Play(Vector3 from, Vector3 to)
    {
        StopAllCoroutines();
        StartCoroutine(Animate(from, to));
    }

    IEnumerator Animate(Vector3 from, Vector3 to)
    {
        float time = 0f;
        while (time < Duration)
        {
            transform.localScale = Vector3.LerpUnclamped(from, to, Curve.Evaluate(time / Duration));
            yield return null;
            time += Time.deltaTime;
        }
        transform.localScale = to;
    }
}
