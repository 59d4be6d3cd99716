/*
 * Plays an intro animation with the star button locked, then unlocks the button and moves to
 * "Lenin".
 */
using UnityEngine;

public class BunyC : MonoBehaviour {
	public GameObject anim;

	bool isPlayAnim = false;

	// Use this for initialization
	void Start () {
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		anim.gameObject.SetActive(true);
		isPlayAnim = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(isPlayAnim)
		{
			// A normalizedTime above 1 means layer 0's current state has played past one full
			// length. Clearing the flag makes the switch happen once.
			if(anim.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
			{
				isPlayAnim = false;
				Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
				Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Lenin");
			}
		}
	}
}
