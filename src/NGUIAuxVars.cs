using System;
using UnityEngine;

/// <summary>
/// Plain holder with one field of each common type, set in the inspector.
/// </summary>
public class NGUIAuxVars : MonoBehaviour 
{
	public String AuxString;
	public int AuxInt;
	public float AuxFloat;
	public bool AuxBool;
	public GameObject AuxGameObject;
}
