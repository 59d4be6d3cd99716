/*
 * Sets the dump scene's wire objects from two save keys named in the inspector, then hides the
 * loading screen and places the character. The plant check runs second, so when both keys are
 * true, PlantProvod is shown.
 */
using UnityEngine;

public class SvalkaC : MonoBehaviour {
	public GameObject oldProvod;
	public GameObject ActivetedProvod;
	public GameObject PlantProvod;
	public string keyDinamitFumanov;
	public string keyPlantProvod;
	// Use this for initialization
	void Start () {
		if(Singleton<SaveGame>.GetSingleton().gameInfo[keyDinamitFumanov].AsBool){
			ActivetedProvod.SetActive(true);
			oldProvod.SetActive(false);
		}
		if(Singleton<SaveGame>.GetSingleton().gameInfo[keyPlantProvod].AsBool){
			ActivetedProvod.SetActive(false);
			oldProvod.SetActive(false);
			PlantProvod.SetActive(true);
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();
	}

	/// <summary>
	/// Makes the same swap at runtime, stores true under keyPlantProvod and writes false under
	/// Provod.
	/// </summary>
	public void SetProvod(){
		ActivetedProvod.SetActive(false);
		oldProvod.SetActive(false);
		PlantProvod.SetActive(true);
		Singleton<SaveGame>.GetSingleton().gameInfo.Add(keyPlantProvod, "true");
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Provod", "false");
	}
}
