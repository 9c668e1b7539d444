using UnityEngine;

/// <summary>
/// Base of the scene-wide managers. Instance is the scene's T, found on first use (and again after
/// a scene load destroyed the old one); a GameObject with a new T is made when the scene has none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(T)) as T;
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
