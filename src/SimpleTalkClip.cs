/*
 * Defines a serializable clip entry used by the talk scripts: a sound, a sprite object, an
 * animation name and an isPlayNextClip flag.
 */
using UnityEngine;

public class SimpleTalkClip : MonoBehaviour {

	[System.Serializable]
	public class STClip
	{
		public AudioClip sound;
		public GameObject sprite;
		public string animName;
		public bool isPlayNextClip = false;


		void OnDestroy()
		{
				sound = null;
				sprite = null;
				Resources.UnloadUnusedAssets ();
		}
	}
}
