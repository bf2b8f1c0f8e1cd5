/*
 * Loads a prefab from Resources by fixed path and returns a new instance of it. Resources.Load
 * runs again on every call, and each getter returns a fresh clone that the caller must place or
 * destroy.
 */
using UnityEngine;

namespace Manager {
	/// <summary>
	///  Prefabインスタンスシーン管理
	/// </summary>
	public class PrefabManager : Singleton<PrefabManager> {

		protected PrefabManager() {}


		public GameObject getCircle() {
			GameObject circle = Resources.Load<GameObject>("Prefabs/Circle");
			return Object.Instantiate(circle);
		}

		public GameObject getCat() {
			GameObject cat = Resources.Load<GameObject>("Prefabs/Cat");
			return Object.Instantiate(cat);
		}

		public GameObject getTransitionPanel() {
			var panel = Resources.Load<GameObject>("Prefabs/TransitionPanel");
			return Object.Instantiate (panel);
		}

		public GameObject getStar() {
			var star = Resources.Load<GameObject>("Prefabs/Star");
			return Object.Instantiate (star);
		}

	}

}
