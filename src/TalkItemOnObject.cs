/*
 * Plays the response for using a held item on this object. PlayClip first lets an EventAction on
 * the same GameObject react. It then finds the first ClipUseObject whose itemUse lists the item,
 * plays its clip at the stored indexClip and advances that index, wrapping to 0 after the last
 * clip.
 */
using UnityEngine;

public class TalkItemOnObject : MonoBehaviour
{
	[System.Serializable]
	public class ClipUseObject
	{
		public InvItems.IdItem[] itemUse;	
		public SimpleTalkClip.STClip[] clipOnUse;
		/// <summary>
		/// Per-entry cursor into clipOnUse, kept between taps so repeated uses cycle through the
		/// lines.
		/// </summary>
		[HideInInspector]
		public int indexClip;
	}

	public ClipUseObject[] clipHandObjects;
	bool isSerch;

	public void Play(InvItems.IdItem tempId){
		PlayClip (tempId);
	}

	public void PlayClip (InvItems.IdItem ID)
	{
		isSerch = false;
		Debug.Log (ID.ToString ());
		if(gameObject.GetComponent<EventAction>() !=null)
		{
		gameObject.GetComponent<EventAction>().StartEvent(ID);
		}
		foreach (ClipUseObject tempOb in clipHandObjects) {
				// isSerch stops the outer loop once an entry has played, so only the first
				// matching entry is used.
				if (isSerch)
						break;
				foreach (InvItems.IdItem tempId in tempOb.itemUse) {
						if (tempId == ID) {
								Debug.Log ("worck" + tempOb.indexClip);
								isSerch = true;
								Singleton<AudioClipPlayer>.GetSingleton ().PlayClicp (tempOb.clipOnUse, tempOb.indexClip, gameObject);
								if (tempOb.indexClip != tempOb.clipOnUse.Length - 1) {
										tempOb.indexClip++;
								} else {
										tempOb.indexClip = 0;
								}

								if (tempOb.clipOnUse [tempOb.indexClip].isPlayNextClip) {
								}
							break;
						}
					
				}
		}
	}
}
