/*
 * Loads the vertical two-button dialog prefab, sets the message and the labels of buttons 0 and 1,
 * parents it keeping its local layout, and returns its DialogBase.
 */
using UnityEngine;

public class DialogTwoButtonVertical : MonoBehaviour
{
	static public DialogBase Create(GameObject parent, string text, string btnText0, string btnText1)
	{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialog/DialogTwoButtonVertical"));
		DialogBase dialog = go.GetComponent<DialogBase>();
		dialog.SetText(text);
		dialog.SetButtonText(btnText0, 0);
		dialog.SetButtonText(btnText1, 1);
		go.transform.SetParent(parent.transform, false);

		return dialog;
	}
}
