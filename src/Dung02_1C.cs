/*
 * While "PlayVrivDinamita" is set, plays a placement animation and then switches to the
 * "Tramsorfator" location. Otherwise it sets up the dynamite spot from saved flags. Update waits
 * for the animation's AudioSource to stop before the switch.
 */
using UnityEngine;

public class Dung02_1C : MonoBehaviour {

	public string keyDinamitEvent;
	public string keyPlantDinamit;

	public GameObject dinamit;

	public GameObject petka;
	public GameObject vich;
	public GameObject animPetkaVstavlayet;

	bool isPlayengVstavlayet = false;

	// Use this for initialization
	void Start () {
		if(Singleton<SaveGame>.GetSingleton().gameInfo["PlayVrivDinamita"].AsBool)
		{
			ShowVstavlayet();
		}
		else
		{
			// On the first visit, keyDinamitEvent is recorded and "Svalka_PlantProvod" is set to
			// "true".
			if(!Singleton<SaveGame>.GetSingleton().gameInfo[keyDinamitEvent].AsBool)
			{
				Singleton<SaveGame>.GetSingleton().gameInfo.Add(keyDinamitEvent,"true");
				Singleton<SaveGame>.GetSingleton().gameInfo.Add("Svalka_PlantProvod","true");
			}
			if(Singleton<SaveGame>.GetSingleton().gameInfo[keyPlantDinamit].AsBool)
			{
				dinamit.SetActive(true);
			}
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(isPlayengVstavlayet && !animPetkaVstavlayet.GetComponent<AudioSource>().isPlaying)
		{
			isPlayengVstavlayet = false;
			LoadTransform();
		}
	}

	public void PlantDinamit()
	{
		dinamit.SetActive(true);
		// Placing persists keyPlantDinamit so Start shows the dynamite on later loads, and it
		// clears the "Dynamit" flag.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add(keyPlantDinamit,"true");
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Dynamit","false");
	}

	void ShowVstavlayet()
	{
		// Both characters stay hidden while the animation plays.
		petka.SetActive(false);
		vich.SetActive(false);

		animPetkaVstavlayet.SetActive(true);
		isPlayengVstavlayet = true;
	}

	void LoadTransform()
	{
		Debug.Log("trans");
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Tramsorfator");
	}
}
