using UnityEngine;

/// <summary>
/// Keeps one instance of T across scene loads; Instance finds one in the scene or creates an
/// unnamed GameObject.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Component
{
	/// <summary>
 	/// Private static field for singelton instance
	/// </summary>
	private static T instance;
	
	/// <summary> 
	/// Static public field for singelton instance
	/// </summary>
	public static T Instance
	{
		get	{
			if(instance == null) {
				instance = FindObjectOfType <T>();
				if (instance == null) {
					instance = new GameObject (string.Empty).AddComponent<T>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// A later duplicate destroys its whole GameObject, including other components on it.
	/// </summary>
	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
		if (instance == null) {
			instance = this as T;
		} else {
			Destroy (gameObject);
		}
	}
}
