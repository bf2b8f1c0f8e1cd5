using UnityEngine;

/// <summary>
///  シングルトン
///  シーンをまたいで1つだけ存在するコンポーネント
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _mInstance;

	public static T Instance
	{
		get
		{
			if (_mInstance == null)
			{
				_mInstance = (T)FindObjectOfType(typeof(T));

				// なければ生成してシーン遷移でも破棄しない
				if (_mInstance == null)
				{
					GameObject obj = new GameObject(typeof(T).Name);
					_mInstance = obj.AddComponent<T>();
					DontDestroyOnLoad(obj);
				}
			}

			return _mInstance;
		}
	}
}
