/*
 * Advances IntroController once getEndanimation's PackedSprite stops or its Animator's first-layer
 * state passes normalizedTime 1, then deactivates itself so it fires only once.
 */
using UnityEngine;

public class ScenesEnd : MonoBehaviour {

	public GameObject getEndanimation;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		if (getEndanimation.GetComponent<PackedSprite>()!=null) {
			
			if (!getEndanimation.GetComponent<PackedSprite>().IsAnimating()) 
		    {
				Singleton<IntroController>.GetSingleton().NextPlayScenes();
				gameObject.SetActive(false);
			}
		}
		else if (getEndanimation.GetComponent<Animator>()!=null) 
		{
			// normalizedTime counts completed loops, so a value above 1 means the state has played
			// through once.
			if (getEndanimation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1) 
			{
				Singleton<IntroController>.GetSingleton().NextPlayScenes();
				gameObject.SetActive(false);
			}
		}
	}
}
