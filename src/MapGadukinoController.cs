/*
 * Each time the map is enabled, it hides all its buttons and then reveals them one by one, the
 * first after 0.4 seconds and each next one speed seconds later.
 */
using UnityEngine;
using System.Collections;

public class MapGadukinoController : MonoBehaviour
{
	public GameObject[] buttonArray;
	public float speed;

	void OnEnable(){
		foreach(GameObject tempGO in buttonArray){
			tempGO.SetActive(false);
		}
		StartCoroutine (ShowButton ());
	}

	IEnumerator  ShowButton(){
		yield return new WaitForSeconds(0.4f);
		foreach(GameObject GO in buttonArray){
			GO.SetActive(true);
			yield return new WaitForSeconds(speed);
		}
	}
}
