// Stand-in for the Android Native plug-in's MonoBehaviour singleton: Instance finds the live one or
// makes a GameObject with it (kept across scene loads).
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	static SA_Singleton()
	{
		Engine.OnReset += () => _instance = null;
	}

	public static T Instance
	{
		get
		{
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				if (_instance == null) {
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	// True once the instance that was made has been destroyed (until Instance makes another).
	public static bool IsDestroyed
	{
		get { return (object)_instance != null && _instance == null; }
	}
}
