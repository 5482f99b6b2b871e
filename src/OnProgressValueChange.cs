/*
 * Passes each received float straight to the value of the attached UISlider.
 */
using UnityEngine;

public class OnProgressValueChange : MonoBehaviour {
	
	private UISlider silder;

	
	void Awake () {
		silder = this.GetComponent<UISlider> ();
	}
	
	private void OnValueChange(float value)
	{
		silder.value = value;
	}
}
