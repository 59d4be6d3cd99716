/*
 * Represents one save slot stored as a JSON string in PlayerPrefs under keySave. OnEnable reads
 * the slot and shows its location icon and date; SaveGameInfo adds scene, location and time to
 * SaveGame's gameInfo and writes it to the slot. LoadInGameLevel restores the slot either by
 * changing location inside the loaded scene or, through LoadInMain, by loading its scene with
 * SaveGame told which location to open.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class SaveButton : MonoBehaviour {

    public PackedSprite locationIcon;
    public Text date;
    public string locationName;
    public string keySave;
    public string scene;
    public JSONNode SaveInfo;



	void Start () {
	
	}
	

	void Update () {
	
	}

	void OnEnable () 
	{
		GetInfo();
	}

	void OnDisable ()
	{
		locationIcon.gameObject.SetActive(false);
	}


	void GetInfo () 
	{
		// An empty slot leaves the fields and icon as they were.
		if (PlayerPrefs.HasKey(keySave)) 
		{
			string temp = PlayerPrefs.GetString(keySave);
			SaveInfo = JSON.Parse(temp);
			locationName = SaveInfo["LastLocation"].Value;
			scene = SaveInfo["Scene"].Value;
			date.text = SaveInfo["DataSave"].Value;

			locationIcon.gameObject.SetActive(true);
			locationIcon.PlayAnim(locationName);
		}
	}

	public void SaveGameInfo () 
	{
		Debug.Log("Save");
		SaveInfo = Singleton<SaveGame>.GetSingleton().gameInfo;

		// в СейвИнфо добавим такую информацию как - (последняя игровая локация) и (сцена)
		SaveInfo.Add("Scene", Application.loadedLevelName);
		// Drops the last seven characters of the Location-tagged object's name, e.g.
		// "Kitchen(Clone)" gives "Kitchen"; a shorter name throws.
		string temp = GameObject.FindGameObjectWithTag("Location").name; 
		SaveInfo.Add("LastLocation", temp.Substring(0,temp.Length-7));
		// Stored as DateTime.Now in the current culture's format and shown as is.
		SaveInfo.Add("DataSave", System.DateTime.Now.ToString());
	
		string temp_2 = SaveInfo.ToString();
		PlayerPrefs.SetString(keySave, temp_2);

		// Re-reading the slot refreshes the icon and date right after saving.
		GetInfo();

		PlayerPrefs.Save();
	}

	public void LoadInGameLevel () 
	{
		// Uses SaveInfo, scene and locationName as GetInfo last filled them; they are not re-read
		// here.
		if (PlayerPrefs.HasKey(keySave)) 
		{
			Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(true);

			// Same scene: replace gameInfo and change location in place; otherwise reload through
			// LoadInMain.
			if (Application.loadedLevelName == scene) 
			{
				Singleton<SaveGame>.GetSingleton().gameInfo = SaveInfo;
				Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString(locationName);
				locationIcon.gameObject.SetActive(false);
			}
			else 
			{
				LoadInMain();
			}
		}
	}

	public void LoadInMain () 
	{
		if (PlayerPrefs.HasKey(keySave)) {

			Singleton<SaveGame>.GetSingleton().gameInfo = SaveInfo;
			Singleton<SaveGame>.GetSingleton().needLoadLevelName = locationName;
			Singleton<SaveGame>.GetSingleton().LoadLevelEvent =  Singleton<SaveGame>.GetSingleton().StartLoadLevel;
			locationIcon.gameObject.SetActive(false);
			Application.LoadLevel(scene);
		}
	}
}
