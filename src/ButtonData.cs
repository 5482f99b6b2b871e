/*
 * Component that carries an id, which defaults to -1, together with loose values and a callback on
 * a GameObject.
 */
using System;
using UnityEngine;

public class ButtonData : MonoBehaviour {
	public int id=-1;
	public string tag;
	public GameObject go;
	public float fNum;
	public float fNum1;
	public long lNum;
	public int dNum;
	public Action action;
	public object obj;
}
