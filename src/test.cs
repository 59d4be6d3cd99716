using UnityEngine;

/// <summary>
/// Component with no behaviour: Start, Update and Play all do nothing.
/// </summary>
public class test : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Play()
    {
    }
}
