/*
 * Keeps the GameObject this is on alive across scene loads, starting at Awake.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {


	
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}
}
