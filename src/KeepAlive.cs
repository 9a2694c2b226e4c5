/*
 * Keeps the first instance alive across scene loads and destroys every later copy in its Awake,
 * using a static flag shared by all instances.
 */
using UnityEngine;

public class KeepAlive : MonoBehaviour {

	private static bool _initialized;
	
	void Awake() 
	{
		if (!_initialized) 
		{
			DontDestroyOnLoad(gameObject);
			_initialized = true;
		} 
		else 
		{
			Destroy(gameObject);
		}
	}
}
