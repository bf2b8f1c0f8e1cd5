/*
 * Loads the continue dialog prefab, parents it under the given object and returns its DialogBase.
 */
using UnityEngine;

public class DialogContinue : MonoBehaviour
{
	static public DialogBase Create(GameObject parent)
	{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialog/DialogContinue"));
		DialogBase dialog = go.GetComponent<DialogBase>();
		go.transform.SetParent(parent.transform, false);

		return dialog;
	}
}
