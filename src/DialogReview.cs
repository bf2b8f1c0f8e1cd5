/*
 * Loads the review dialog prefab, parents it under the given object and returns its DialogBase.
 */
using UnityEngine;

public class DialogReview : MonoBehaviour
{
	static public DialogBase Create(GameObject parent)
	{
		GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Dialog/DialogReview"));
		DialogBase dialog = go.GetComponent<DialogBase>();
		go.transform.SetParent(parent.transform, false);

		return dialog;
	}
}
