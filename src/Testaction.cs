using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// Calls StartIvent1 by name through reflection at Start.
/// </summary>
public class Testaction : MonoBehaviour {
	public string ololo;
	// Use this for initialization
	void Start () {
		Type type = typeof(Testaction);
		type.GetMethod ("StartIvent1", BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public).Invoke (this,null);
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void StartIvent1(){
		Debug.Log (ololo);
	}
}
