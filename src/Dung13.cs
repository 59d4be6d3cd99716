/*
 * Sends both characters to their marks, and once both have arrived it hides them and plays the
 * portal object. When the portal's sound stops, it logs an unlock event and loads the next scene.
 * The isPlayAnim flag links ChekPlant to the polling in Update.
 */
using UnityEngine;

public class Dung13 : MonoBehaviour {

	public PathFollower petka;
	public PathFollower vich;
	public Transform pointFotVich;
	public Transform pointForPetka;
	public GameObject animPortal;
	bool isPlayAnim;

	void Start () {
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}
		
	void Update () {
		if(isPlayAnim)
		{
			// The flag is cleared before PlayVideo runs, so the scene load is requested only once.
			if(!animPortal.audio.isPlaying)
			{		
				isPlayAnim = false;
				Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(true);
				PlayVideo();
				
			}			
		}
	}
	public void PlantMuha()
	{
		petka.GoToPoint(pointForPetka.position);
		// Both walkers get ChekPlant as their arrival callback, so it runs once per arrival.
		petka.Finish = ChekPlant;
		vich.GoToPoint(pointFotVich.position);
		vich.Finish = ChekPlant;
	}
	public void ChekPlant()
	{
		// This only passes when both x positions match their targets, so the first arrival does
		// nothing and the second one starts the portal.
		if(petka.gameObject.transform.position.x == pointForPetka.position.x)
		{
			if(vich.gameObject.transform.position.x == pointFotVich.position.x)
			{
				Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
				Singleton<UiZvezda>.GetSingleton().SetDefaultState();
				petka.gameObject.SetActive(false);
				vich.gameObject.SetActive(false);
				animPortal.SetActive(true);
				isPlayAnim = true;
			}
		}
	}
	public void PlayVideo()
	{
		Debug.Log("Show perelet");
		Debug.Log("Send GA");
		// This needs a scene object named GAv3 that carries a GoogleAnalyticsV3 component.
		GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>().LogEvent(new EventHitBuilder()
   	         .SetEventCategory("Part2")
	         .SetEventAction("Unlocked"));
		Application.LoadLevel("BrightonBeachIntro");
	}
}
