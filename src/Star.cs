/*
 * A star burst that grows from scale 0 to 3 over 0.5 s. It fades in over 0.15 s and straight back
 * out over 0.15 s, then destroys itself when the growth ends. Start hides it with zero scale and
 * zero alpha. The fade chain runs through iTween completion callbacks named by string, so renaming
 * didFadeIn, didFadeOut or DidShow breaks it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Star : MonoBehaviour {
    private Image _mImage;

    void Start () {
        // Keeps z and zeroes x and y so nothing shows before the growth tween starts.
        transform.localScale = new Vector3(0, 0, transform.localScale.z);
        _mImage = gameObject.GetComponent<Image>();

        Color color = _mImage.color;
        color.a = 0;
        _mImage.color = color;
    }

    void Update () {
	}

    public void Show()
    {
        // The two fades last 0.3 s together, so the star is invisible for the last 0.2 s of its
        // growth.
        FadeIn(0.15f, "didFadeIn");
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f,
                                               "to", 3.0f,
                                               "time", 0.5f,
                                               "onupdate", "SetScaleValue",
                                               "oncomplete", "DidShow",
                                               "oncompletetarget", gameObject));
    }
    void didFadeIn()
    {
        FadeOut(0.15f, "didFadeOut");
    }
    void didFadeOut()
    {
    }
    void DidShow()
    {
        // Removes the star once the 0.5 s scale tween completes.
        Destroy(gameObject);
    }

    // animation
    void FadeIn(float duration, string cb)
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f,
                                               "to", 1.0f,
                                               "time", duration,
                                               "onupdate", "SetAlphaValue",
                                               "oncomplete", cb,
                                               "oncompletetarget", gameObject));
    }
    void FadeOut(float duration, string cb)
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f,
                                               "to", 0.0f,
                                               "time", duration,
                                               "onupdate", "SetAlphaValue",
                                               "oncomplete", cb,
                                               "oncompletetarget", gameObject));
    }
    void SetAlphaValue(float value)
    {
        Color color = _mImage.color;
        color.a = value;
        _mImage.color = color;
    }
    void SetScaleValue(float value)
    {
        // Scales x and y together and keeps z.
        transform.localScale = new Vector3(value, value, transform.localScale.z);
    }
}
