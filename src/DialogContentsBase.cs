/*
 * Passes a finished hide to its handler, or else destroys the parent dialog object itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogContentsBase : MonoBehaviour
{
	public OnDidHide delegateOnDidHide;

	public delegate void OnDidHide();

	public void DidHide()
	{
		if (delegateOnDidHide != null)
		{
			delegateOnDidHide();
		}
		else
		{
			Destroy(gameObject.transform.parent.gameObject);
		}
	}
}
