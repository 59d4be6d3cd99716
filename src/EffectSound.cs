/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class EffectSound : MonoBehaviour {




	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
