using UnityEngine;
using SimpleJSON;



/// <summary>
/// Imports SimpleJSON but does nothing each frame.
/// </summary>
public class TestJson : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		
	}
}
