/*
 * Sets the fill amount of the attached UISprite to each received float.
 */
using UnityEngine;

public class OnMaskVauleChange : MonoBehaviour {
	
	private UISprite uimask;
	
	void Awake () {
		uimask = this.GetComponent<UISprite> ();
	}

	void OnValueChange(float value)
	{
		uimask.fillAmount = value;
	}
}
