/*
 * Runs a screen fade by creating a new transition panel, parenting it under the given object and
 * handing the callback to its TransitionPanel component's fade.
 */
using UnityEngine;
using System;
using Manager;

namespace Manager {
	/// <summary>
	///  シーン遷移
	/// </summary>
	public class TransitionManager : Singleton<TransitionManager> {

		protected TransitionManager() {}

		/// <summary>
		/// FadeIn
		/// </summary>
		public void FadeIn(GameObject parent, Action<GameObject> cb) {
			var clone = Singleton<PrefabManager>.Instance.getTransitionPanel();
			// Passing false keeps the panel's local layout values instead of preserving its world
			// position.
			clone.transform.SetParent(parent.transform, false);
			clone.GetComponent<TransitionPanel>().FadeIn (cb);
		}

		/// <summary>
		/// FadeOut
		/// </summary>
		public void FadeOut(GameObject parent, Action<GameObject> cb) {
			var clone = Singleton<PrefabManager>.Instance.getTransitionPanel();
			clone.transform.SetParent(parent.transform, false);
			clone.GetComponent<TransitionPanel>().FadeOut(cb);
		}

	}

}
