/*
 * Fills the item-info panel, copying only the sprite from the passed Image rather than the Image
 * component itself.
 */
using UnityEngine;

public class ItemInfoOnInventar : MonoBehaviour
{
		public UnityEngine.UI.Text textInfo;
		public UnityEngine.UI.Image iconInfo;

		public void SetInfo (string tempT, UnityEngine.UI.Image tempI)
		{
				textInfo.text = tempT;
				iconInfo.sprite = tempI.sprite;
		}
}
