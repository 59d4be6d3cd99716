/*
 * On enable, shows or hides target from a boolean in SaveGame's gameInfo, optionally inverted;
 * with saveFirstShow the stored value is flipped and saved once target has been shown.
 */
using UnityEngine;

public class CompareShow : MonoBehaviour {

	public string key;
	public bool inversion;
	public GameObject target;
	public bool saveFirstShow;
	
	void OnEnable () 
	{
		bool temp = Singleton<SaveGame>.GetSingleton().gameInfo[key].AsBool;
		if (inversion) {
			temp = !temp;
		}
		Debug.Log(key + "isActive" + temp);
		if (temp) 
		{	
			target.SetActive(temp);
			// saveFirstShow flips the stored flag and saves, so target shows only the first time.
			if (saveFirstShow) 
			{
				// Example: stored true, no inversion: target shows and "False" is saved, so the
				// next enable hides it.
				temp = !Singleton<SaveGame>.GetSingleton().gameInfo[key].AsBool;
				Singleton<SaveGame>.GetSingleton().gameInfo.Add(key, 
			                                            temp.ToString());
				Singleton<SaveGame>.GetSingleton().SaveGameInfo();
			}
		}
		else 
		{
			target.SetActive(temp);
		}
	}
}
