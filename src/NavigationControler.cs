/*
 * Enables the navigationMesh entries named nameGo after disabling all of them, so an unmatched
 * name leaves every entry off.
 */
using UnityEngine;

public class NavigationControler : Singleton<NavigationControler> 
{

	public GameObject[] navigationMesh;
	// Use this for initialization
	void Start () 
	{
	
	}

	public void ChangeNavigationMesh(string nameGo)
	{
		foreach (GameObject obj in navigationMesh) 
		{
			obj.SetActive(false);
		}

		foreach (GameObject obj in navigationMesh) 
		{
			if (obj.name == nameGo)
			{
				obj.SetActive(true);
			}
		}
	}
}
