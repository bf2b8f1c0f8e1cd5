/*
 * Fades a full-panel Image between transparent and opaque over 0.4 seconds with iTween. The
 * tween's update callback sets the alpha, and its completion calls DidFade. A callback given to
 * FadeIn or FadeOut runs once and is then cleared; with no callback, the panel destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionPanel : MonoBehaviour
{
	private const float DURATION = 0.4f;

	public System.Action<GameObject> _mCallback;

	public void FadeIn(System.Action<GameObject> cb)
	{
		_mCallback = cb;

		// Alpha is set to the start value first, so the panel shows it before iTween's first
		// update.
		Color color = gameObject.GetComponent<Image>().color;
		color.a = 0.0f;
		gameObject.GetComponent<Image>().color = color;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", DURATION, "onupdate", "SetAlphaValue", "oncomplete", "DidFade", "oncompletetarget", this.gameObject));
	}

	public void FadeOut(System.Action<GameObject> cb)
	{
		_mCallback = cb;

		Color color = gameObject.GetComponent<Image>().color;
		color.a = 1.0f;
		gameObject.GetComponent<Image>().color = color;
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", DURATION, "onupdate", "SetAlphaValue", "oncomplete", "DidFade", "oncompletetarget", this.gameObject));
	}

	void SetAlphaValue(float alpha)
	{
		Color color = gameObject.GetComponent<Image>().color;
		color.a = alpha;
		gameObject.GetComponent<Image>().color = color;
	}

	void DidFade()
	{
		if (_mCallback != null)
		{
			_mCallback(gameObject);
			_mCallback = null;
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
