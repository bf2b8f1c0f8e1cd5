/*
 * Loads the escape game-over dialog prefab, attaches it under the given parent and returns its
 * DialogBase.
 */
using UnityEngine;

public class DialogGameoverEscape : MonoBehaviour
{
	static public DialogBase Create(GameObject parent)
	{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialog/DialogGameoverEscape"));
		DialogBase dialog = go.GetComponent<DialogBase>();
		go.transform.SetParent(parent.transform, false);

		return dialog;
	}
}
