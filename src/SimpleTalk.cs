/*
 * Reacts to a tap on a scene object according to the current UiZvezda mode. Play picks the clip
 * list for that mode, hands it with the current index to AudioClipPlayer and advances the index,
 * so repeated taps cycle through the lines. Afterwards an EventAction and every UniversalEvent on
 * the same GameObject get to check their own triggers. In Hand mode a held item is forwarded to
 * TalkItemOnObject, and an empty hand with a TakeItemEvent present starts the pickup instead of a
 * clip.
 */
using UnityEngine;

public class SimpleTalk : MonoBehaviour {
	/// <summary>
	/// Cached in Start, and Play reads the mode through it, so Play relies on Start having run.
	/// </summary>
	UiZvezda UI;
	public SimpleTalkClip.STClip[] eyes;
	int index_eyes=0;
	public SimpleTalkClip.STClip[] talk;
	int index_talk=0;
	public SimpleTalkClip.STClip[] hand;
	int index_hand=0;
	public SimpleTalkClip.STClip[] use;
	int index_use=0;
	public SimpleTalkClip.STClip[] walk;
	int index_walk=0;
	public SimpleTalkClip.STClip[] vich;
	int index_vich=0;
	// Use this for initialization
	void Start () {
		UI = Singleton<UiZvezda>.GetSingleton ();
	}
	/// <summary>
	/// Normal and Case have no clip list here, so in those modes a tap only reaches the triggers
	/// below.
	/// </summary>
	public void Play(){
		if(UI.stateUI == ZvezdaState.Eyes)PlayEyes();
		if(UI.stateUI == ZvezdaState.Talk)PlayTalk();
		if(UI.stateUI == ZvezdaState.Hand)PlayHand();
		if(UI.stateUI == ZvezdaState.Use)PlayUse();
		if(UI.stateUI == ZvezdaState.Walk)PlayWalk();
		if(UI.stateUI == ZvezdaState.Vich)PlayVich();
		// These triggers run in every mode and read stateUI again, which a pickup started in
		// PlayHand may already have reset to Normal.
		if(gameObject.GetComponent<EventAction>() != null)gameObject.GetComponent<EventAction>().InGoToKolodec();
		if(gameObject.GetComponent<UniversalEvent>() != null)
		{
			UniversalEvent [] temp = gameObject.GetComponents<UniversalEvent>();
			foreach(UniversalEvent tempU in temp)
			{
				tempU.CheckEvent();
			}
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////
	/// Detecter of type event
	////////////////////////////////////////////////////////////////////////////////////////////////////
	/// eyes
	
	void PlayEyes(){
		// With 3 clips the index goes 0, 1, 2, 0. An empty array plays nothing and leaves the
		// index at 0.
		if(eyes.Length !=0){
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(eyes,index_eyes,gameObject);
			if(index_eyes!=eyes.Length-1){index_eyes++;}
			else index_eyes = 0;
		}

	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	/// vich
	
	void PlayVich(){
		if(vich.Length !=0){
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(vich,index_vich,gameObject);
			if(index_vich!=vich.Length-1){index_vich++;}
			else index_vich = 0;
		}

	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	/// talk
	
	void PlayTalk(){
		if(talk.Length !=0){
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(talk,index_talk,gameObject);
			if(index_talk!=talk.Length-1){Debug.Log("next"+index_talk+"  "+talk.Length);index_talk++;}
			else index_talk = 0;
		}

	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	/// hand
	
	void PlayHand(){
		// Default means nothing is held. A pickup on this object then takes priority over the hand
		// clips.
		if(Singleton<UiZvezda>.GetSingleton().CurentIdItem == InvItems.IdItem.Default)
		{
			if(gameObject.GetComponent<TakeItemEvent>() != null){
				gameObject.GetComponent<TakeItemEvent>().StartEvent();
			}else{
				if(hand.Length !=0){
					Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(hand,index_hand,gameObject);
					if(index_hand!=hand.Length-1){Debug.Log("next"+index_hand+"  "+hand.Length);index_hand++;}
					else index_hand = 0;
				}
			}
		}else{
			// With an item held and no TalkItemOnObject, the tap plays nothing here.
			if(gameObject.GetComponent<TalkItemOnObject>() != null){
				gameObject.GetComponent<TalkItemOnObject>().Play(Singleton<UiZvezda>.GetSingleton().CurentIdItem);
			}
		}
		

	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	/// use
	
	void PlayUse(){
		if(use.Length !=0){
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(use,index_use,gameObject);
			if(index_use!=use.Length-1){index_use++;}
			else index_use = 0;
		}

	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	/// walk
	
	void PlayWalk(){
		if(walk.Length !=0){
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(walk,index_walk,gameObject);
			if(index_walk!=walk.Length-1){index_walk++;}
			else index_walk = 0;
		}

	}
}
