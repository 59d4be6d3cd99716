/*
 * Defines the per-step record that KranController and PDomController play in sequence.
 */
using UnityEngine;

public class AnimClip : MonoBehaviour {
	
	
	[System.Serializable]
	public class AClip {
		public AudioClip Sound;
		public GameObject sprite;
		public string Anim;
		public bool isChekAndSound;
		public bool loopAnimation;
	}
}
