/*
 * Drives a dialog: factories set its message and button labels, Show and Hide set Animator flags,
 * and button clicks come to OnClick. When the contents object reports that hiding has finished,
 * DidHide notifies the owner and then destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogBase : MonoBehaviour
{
	public OnClickDialog delegateClickDialog;
	public OnDidHide delegateDidHide;

	public GameObject mObjBase;
	public GameObject mObjContents;
	public Text mText;
	public Button[] mArrButtons;
	public Animator mAnimator;

	public delegate void OnClickDialog(DialogBase dialog, int index);
	public delegate void OnDidHide(DialogBase dialog);

	void Start ()
	{
		// Sends the contents' hide notice here, so the owner's callback runs before the dialog is
		// destroyed.
		mObjContents.GetComponent<DialogContentsBase>().delegateOnDidHide = DidHide;
	}
	
	void Update ()
	{
	
	}

	public void SetText(string text)
	{
		mText.text = text;
	}

	public void SetButtonText(string text, int index)
	{
		// An index past the end of mArrButtons is ignored.
		if (mArrButtons.Length > index)
		{
			mArrButtons[index].GetComponentInChildren<Text>().text = text;
		}
	}

	public void Show()
	{
		mAnimator.SetBool("Show", true);
	}

	public void Hide()
	{
		mAnimator.SetBool("Hide", true);
	}

	public void OnClick(int index)
	{
		SoundObject.PlaySeClick();

		// コールバックが設定されていれば実行
		if (delegateClickDialog != null)
		{
			delegateClickDialog(this, index);
		}
		// なければ閉じる
		else
		{
			Hide();
		}
	}

	public void DidHide()
	{
		// 隠れたコールバック
		if (delegateDidHide != null)
		{
			delegateDidHide(this);
		}

		Destroy(this.gameObject);
	}
}
