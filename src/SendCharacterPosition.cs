/*
 * Acts as a scene singleton that moves the two PathFollowers to spawn points chosen by the last
 * saved location. PutCharacter compares SaveGame.lastLoaction with each entry's locationName and
 * moves petka and vich to that entry's points. OnDisable clears the cached instance so the next
 * scene finds its own.
 */
using UnityEngine;

public class SendCharacterPosition : Singleton<SendCharacterPosition> {
	[System.Serializable]
	public class SendPosInfo{
		public string locationName;
		public Transform petkaPoint;
		public Transform vichPoint;
		public PathFollower petka;
		public PathFollower vich;
	}
	public SendPosInfo[] ArrayPosition;

	public void PutCharacter () {
				// A location name of two characters or fewer is treated as no saved location, and
				// nobody is moved.
				if (Singleton<SaveGame>.GetSingleton ().lastLoaction != null && Singleton<SaveGame>.GetSingleton ().lastLoaction.Length > 2) {
						foreach (SendPosInfo sendPosInfo in ArrayPosition) {
								Debug.Log (sendPosInfo.locationName + "  " + Singleton<SaveGame>.GetSingleton ().lastLoaction);
								if (sendPosInfo.locationName == Singleton<SaveGame>.GetSingleton ().lastLoaction) {
										sendPosInfo.petka.transform.position = sendPosInfo.petkaPoint.position;
										sendPosInfo.vich.transform.position = sendPosInfo.vichPoint.position;
										Debug.Log ("PutWorck");
								}
						}
				}

	
	}


	public void OnDisable(){
		Singleton<SendCharacterPosition>.SetNull ();
	}
}
