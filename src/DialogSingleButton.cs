/*
 * Loads the single-button dialog prefab, sets its message and the label of button 0, parents it
 * under the given object and returns it.
 */
using UnityEngine;

public class DialogSingleButton : MonoBehaviour
{
	static public DialogBase Create(GameObject parent, string text, string btnText)
	{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialog/DialogSingleButton"));
		DialogBase dialog = go.GetComponent<DialogBase>();
		dialog.SetText(text);
		dialog.SetButtonText(btnText, 0);
		go.transform.SetParent(parent.transform, false);

		return dialog;
	}
}
