/*
 * Plays an intro of three objects in turn, then starts the main menu's audio and hides itself.
 * PlayNext advances a step counter. The buka and skif steps end when Update sees their Animator's
 * first layer pass normalizedTime 1, while the komar step ends after a two-second coroutine. Each
 * finished object is deactivated and its reference is dropped.
 */
using UnityEngine;
using System.Collections;

public class LoadingClip : MonoBehaviour
{

		public GameObject buka;
		public GameObject skif;
		public GameObject komar;
		int index;
		bool isPlayAnimBuka;
		bool isPlaySkif;
		public GameObject skipButton;
		public GameObject mainMenu;

		/// <summary>
		/// Releases the held scene references and asks Unity to unload assets that nothing
		/// references any more.
		/// </summary>
		void OnDestroy ()
		{
				buka = null;
				skif = null;
				komar = null;
				skipButton = null;
				mainMenu = null;
				Resources.UnloadUnusedAssets ();
		}

		// Use this for initialization
		void Start ()
		{
                                PlayNext ();
		}
	
		// Update is called once per frame
		void Update ()
		{
	
				if (isPlayAnimBuka) {
						if (buka.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime > 1) {
								PlayNext ();
						}
				}
				if (isPlaySkif) {
						if (skif.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).normalizedTime > 1) {
								PlayNext ();
						}
				}
		}


		public void PlayNext ()
		{

				switch (index) {
				case 0:
						{
								buka.SetActive (true);
								isPlayAnimBuka = true;
								index++;
						}
						break;
				case 1:
						{
								isPlayAnimBuka = false;
								buka.SetActive (false);
								buka = null;
								skif.SetActive (true);
								isPlaySkif = true;
								index++;
						}
						break;
				case 2:
						{
								isPlaySkif = false;
								skif.SetActive (false);
								skif = null;
								komar.SetActive (true);
								StartCoroutine (WaitKomar ());
						}
						break;
				case 3:
						{
								komar.SetActive (false);
								skipButton.SetActive(false);
								komar = null;
								skipButton = null;
								mainMenu.audio.Play ();
								gameObject.SetActive (false);
						}
						break;
				}
		}


		IEnumerator WaitKomar ()
		{
				// Advances to the final step before the wait, so the PlayNext call two seconds
				// later takes case 3.
				index++;
				yield return new WaitForSeconds (2);
				PlayNext ();
		}
}
