/*
 * Serializable pair of a name and an integer score.
 */
using System;
using UnityEngine;

[Serializable]
public class Company
{
	public string name;
	public int score;
}
