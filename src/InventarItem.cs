/*
 * Handles a tap on an inventory slot. In Use or Hand mode it passes the slot's ID to ScrollWiew,
 * and in Eyes mode it opens EyesWiew with the localized description and the slot's own image.
 */
using UnityEngine;

public class InventarItem : MonoBehaviour
{
		public GameObject EyesWiew;
		public InvItems.IdItem ID;
		string textInfo;
		public string textRU;
		public string textEN;

		// Use this for initialization

		void Start ()
		{
				
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public void UseItem ()
		{
				if (Singleton<UiZvezda>.GetSingleton ().stateUI == ZvezdaState.Use 
						|| Singleton<UiZvezda>.GetSingleton ().stateUI == ZvezdaState.Hand) {
						Singleton<ScrollWiew>.GetSingleton ().UseItem (ID);
				}

				// Any language other than RU falls back to the English text.
				if (ImLoc.Lang == "RU")
						textInfo = textRU;
				else
						textInfo = textEN;

				if (Singleton<UiZvezda>.GetSingleton ().stateUI == ZvezdaState.Eyes) {
						EyesWiew.SetActive (true);
						EyesWiew.GetComponent<ItemInfoOnInventar> ().SetInfo (textInfo, this.gameObject.GetComponent<UnityEngine.UI.Image> ());
				}
		}
}
