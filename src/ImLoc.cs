/*
 * Sets the static Lang that other scripts read, RU for a Russian system language and EN otherwise,
 * then swaps the image sprite and the button's highlighted, pressed and disabled sprites to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImLoc : MonoBehaviour {


	public static string Lang;
	public Image image;
	public Sprite RU;
	public Sprite EN;

	public Button button;

	public Sprite HLSRU;
	public Sprite HLSEN;
	
	public Sprite PSRU;
	public Sprite PSEN;
	
	public Sprite DSRU;
	public Sprite DSEN;
	
	/// <summary>
	/// SpriteState is a struct, so it is filled here and assigned to button.spriteState as a whole.
	/// </summary>
	private SpriteState sprState = new SpriteState();


	void Start () 
	{
		// Any language other than Russian falls back to EN.
		if (Application.systemLanguage == SystemLanguage.Russian) {

		Lang = "RU";
		}
		else 
			Lang = "EN";

		Debug.Log("System Language - " + Lang);
		if (Lang == "RU") {

			image.sprite = RU;

			sprState.highlightedSprite = HLSRU;
			sprState.pressedSprite = PSRU;
			sprState.disabledSprite = DSRU;
			button.spriteState = sprState;
		
		} else {

			image.sprite = EN;

			sprState.highlightedSprite = HLSEN;
			sprState.pressedSprite = PSEN;
			sprState.disabledSprite = DSEN;
			button.spriteState = sprState;
		}
	}
}
