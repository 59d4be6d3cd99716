/*
 * Routes item and well triggers from this object to the HutorC component on EventActionObject.
 * SimpleTalk calls InGoToKolodec and TalkItemOnObject calls StartEvent whenever they find this
 * component on the same GameObject.
 */
using UnityEngine;

public class EventAction : MonoBehaviour {
	public GameObject EventActionObject;
	public bool InKolodec = false;
	public ZvezdaState UiZvezdaState;
	// Use this for initialization
	void Start () {
	
	}

	public void StartEvent(InvItems.IdItem id){
		if(id == InvItems.IdItem.Palka){
		EventActionObject.GetComponent<HutorC>().PalkaOnJuravl();
		}
	}

	
	
	public void InGoToKolodec(){
		if(InKolodec)
		{
		if(UiZvezdaState == Singleton<UiZvezda>.GetSingleton().stateUI)
			EventActionObject.GetComponent<HutorC>().InKolodec();
		else if(UiZvezdaState == Singleton<UiZvezda>.GetSingleton().stateUI)
			EventActionObject.GetComponent<HutorC>().InKolodec();
		}
	}
}
