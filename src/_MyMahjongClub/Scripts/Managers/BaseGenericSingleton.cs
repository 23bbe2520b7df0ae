/*
 * Keeps the first awakened component of each subclass T as Instance and carries it across scene
 * loads. A later duplicate's game object is destroyed and never gets UniqueAwake.
 */
using UnityEngine;

public class BaseGenericSingleton<T> : MonoBehaviour where T : BaseGenericSingleton<T>
{
	#region Properties

	public static T Instance {
		get;
		private set;
	}

	#endregion

	#region Unity

	protected void Awake() {
		if (Instance == null) {
			Instance = (T)this;
			DontDestroyOnLoad(gameObject);
			UniqueAwake();
		} else if (Instance != this) {
			Destroy(gameObject);
		}
	}

	#endregion

	#region Overrided

	protected virtual void UniqueAwake() {
	}

	#endregion
}
