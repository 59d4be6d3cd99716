/*
 * Works as a map button that switches to the named location through CheangeLocation and closes the
 * open inventory panel.
 */
using UnityEngine;

public class MapWalk : MonoBehaviour
{
		public string location;
		// Use this for initialization
		void Start ()
		{
	
		}
	
		public void GoToLocation ()
		{
				Singleton<CheangeLocation>.GetSingleton ().CheangleLoactionString (location);
				Singleton<UiZvezda>.GetSingleton ().CaseOpen.SetActive (false);			
		}
}
