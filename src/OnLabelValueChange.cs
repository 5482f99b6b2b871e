/*
 * Writes each received float to the attached UILabel, truncated to an integer.
 */
using UnityEngine;

public class OnLabelValueChange : MonoBehaviour {

	private UILabel uilable;

	void Awake () {
		uilable = this.GetComponent<UILabel> ();
	}

	private void OnValueChange(float value)
	{
		uilable.text = (int)value+"";
	}
}
