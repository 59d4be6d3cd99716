/*
 * Runs an item pickup as a chain of steps driven by NextEvent's counter: an optional first speech,
 * walking followObject to toPoint, the ground-take animation, then the last speech and saving.
 * Each asynchronous step sets NextEvent as its completion callback, either on
 * AudioClipPlayer.tempForItem or on the follower's Finish, so the chain moves on only when that
 * step ends. While the chain runs, the mode button is hidden and the mode is reset. At the end the
 * item is recorded under keyCase as true and keyGround as false, the game is saved, and this
 * object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class TakeItemEvent : MonoBehaviour {
	int index = 0;
	public SimpleTalkClip.STClip[] firstSpeech;
	public SimpleTalkClip.STClip[] lastSpeech;
	public PathFollower followObject;
	public Transform toPoint;
	public SimpleTalkClip.STClip[] TakeGroundAnim;
	public GameObject hideDefaultAnim;
	public string keyGround;
	public string keyCase;
	public System.Action ActionEnd;
	// Use this for initialization
	void Start () {

	}
	public void StartEvent(){
		Debug.Log ("0Start");
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		// With no first speech the chain goes straight to step 1, the walk.
		if(firstSpeech.Length >0){Singleton<AudioClipPlayer>.GetSingleton().tempForItem = new System.Action(NextEvent);Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(firstSpeech,0,null);}else NextEvent();
	}
	public void FollowToPoint(){
		Debug.Log ("1Follow");
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		followObject.GoToPoint(toPoint.position);
		// Finish is assigned after GoToPoint, so it has to be in place before the follower reports
		// arrival.
		followObject.Finish = new System.Action(NextEvent);
	}

	public void TakeObjectAnim(){
		StartCoroutine (TakeObjectAnims ());
	}
	
	public void UpObjectAnim(){
		TakeGroundAnim[0].sprite.SetActive(false);
		hideDefaultAnim.SetActive(true);
		LastSpeech ();
		}

	public void NextEvent(){
		index++;
		Debug.Log ("Play nex event - "+index);
		// Steps: 1 walk, 2 take animation, 3 pick-up and last speech, 4 save, which is reached
		// only if something calls NextEvent again after step 3.
		if(index	==1 ){FollowToPoint();}
		if(index ==2){TakeObjectAnim();}
		if(index ==3){UpObjectAnim();}
		if(index ==4){SaveItem();}
	}
	void SaveItem(){
		Singleton<SaveGame>.GetSingleton().gameInfo.Add(keyCase,"true");
		Singleton<SaveGame>.GetSingleton ().gameInfo.Add (keyGround, "false");
		Singleton<SaveGame>.GetSingleton ().SaveGameInfo ();
		Destroy (gameObject);
	}

	void LastSpeech(){

		if(lastSpeech.Length >0){
			Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(lastSpeech,0,null);
		}
		// SaveItem destroys this GameObject, but the lines after it still run because Unity defers
		// Destroy until the end of the frame.
		SaveItem ();
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		Singleton<UiZvezda>.GetSingleton().Hand();
		// ActionEnd fires at most once per pickup and is then cleared.
		if (ActionEnd != null) {
				ActionEnd ();
				ActionEnd = null;
		}

	}

	IEnumerator TakeObjectAnims(){
		yield return new WaitForEndOfFrame ();
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);

		yield return new WaitForEndOfFrame ();
		TakeGroundAnim [0].sprite.SetActive (true);
		hideDefaultAnim.SetActive (false);
		Singleton<AudioClipPlayer>.GetSingleton ().tempForItem = new System.Action (NextEvent);	
		Singleton<AudioClipPlayer>.GetSingleton ().PlayClicp (TakeGroundAnim, 0, null);
	}
}
