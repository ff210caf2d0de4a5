/*
 * Fades the screen by animating the alphaCutoff of a SpriteMask on this object, using unscaled
 * time. Fade-in lerps the cutoff from 0.5 to 1 and fade-out from 1 to 0.5, each then snapping to 1
 * or 0. Start sets the cutoff to 1 and fades out over one second.
 */
using System.Collections;
using TALVADOR;
using UnityEngine;

public class FadeInOut : MonoBehaviour
{
    SpriteMask fadeInOutMask;

    void Awake()
    {
        fadeInOutMask = GetComponent<SpriteMask>();
    }

    // Start is called before the first frame update
    void Start()
    {
        fadeInOutMask.alphaCutoff = 1;
        FadeOut(1);
    }

    public void FadeIn(FloatVariable duration) {
        StartCoroutine(MaskFromToVal(0.5f, 1, duration.Value, 1));
    }

    public void FadeOut(FloatVariable duration) {
        FadeOut(duration.Value);
    }

    public void FadeOut(float duration)
    {
        StartCoroutine(MaskFromToVal(1, 0.5f, duration, 0));
    }

    IEnumerator MaskFromToVal(float fromVal, float toVal, float duration, float endVal)
    {
        float t = 0;

        while(t < duration) {
            t += Time.unscaledDeltaTime;
            fadeInOutMask.alphaCutoff = Mathf.Lerp(fromVal, toVal, t/duration);

            yield return null;
        }
        fadeInOutMask.alphaCutoff = endVal;
    }
}
