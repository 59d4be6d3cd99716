/*
 * Plays a multi-stage explosion cutscene when "PlayVrivDinamita" is set, otherwise a one-time
 * first-visit speech, and shows or hides a board from a saved flag. Update works as a chain. Each
 * isPlay flag marks the running stage, and a stage ends when its AudioSource stops or its
 * PackedSprite stops animating; that clears the flag and starts the next stage. Two stages are
 * joined through AudioClipPlayer.tempForItem instead. EndVzriv clears "PlayVrivDinamita" so the
 * cutscene does not replay, and sets "OpenDunge2".
 */
using UnityEngine;

public class Dung00С : MonoBehaviour {

	bool isPlayAnimVzriv = false;
	bool isPlayAnimPetkaUbeg = false;
	bool isPlayAnimVichSpusck = false;
	bool isPlayAnimVichKiy = false;
	bool isPlayAnimVichPodnyal = false;
	public GameObject sharFirst;

	public PackedSprite petkaUbeg;
	public PackedSprite vichspusk;
	public PackedSprite petkaTalk;
	public PackedSprite vichTalk;
	public PackedSprite vichKiy;
	public PackedSprite vichPetkuPodnyal;

	public SimpleTalkClip.STClip[] petkaPodKamnem;
	public SimpleTalkClip.STClip[] LastSpeechVzriv;

	public SimpleTalkClip.STClip[] firstSpeech;

	public Transform firstPosPetka;
	public Transform firstPosVich;

	public string keyFirstEvent;

	public string keyDoska;
	
	public GameObject blockGround;
	public GameObject doska;

	public GameObject inDangeOld;
	public GameObject inDangeNew;
	public GameObject animVzriv;
	public Transform pVrivPetka;
	public Transform pVrivVich;

	public GameObject petkaH;
	public GameObject vichH;

	// Use this for initialization
	void Start () {
		if(Singleton<SaveGame>.GetSingleton().gameInfo["PlayVrivDinamita"].AsBool)
		{
			ShowVzriv();
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo[keyFirstEvent].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(firstSpeech);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add(keyFirstEvent,"false");
			// On the first visit, CharacterMoveControler moves both characters to their start
			// marks before PutCharacter runs.
			Singleton<CharacterMoveControler>.GetSingleton().petka.position = firstPosPetka.position;
			Singleton<CharacterMoveControler>.GetSingleton().vich.position = firstPosVich.position;
		}

		CheckDoska();
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();
	}

	// Update is called once per frame
	void Update () {
		// Stage order: explosion, petkaUbeg, vichspusk, then a dialogue whose end runs
		// ShowPetkuKiy, then vichKiy, vichPetkuPodnyal and the last speech.
		if(isPlayAnimVzriv && !animVzriv.GetComponent<AudioSource>().isPlaying)
		{
			isPlayAnimVzriv = false;
			ShowPetkaUbeg();
		}

		if(isPlayAnimPetkaUbeg && !petkaUbeg.GetComponent<AudioSource>().isPlaying)
		{
			isPlayAnimPetkaUbeg = false;
			ShowVichSpusk();
		}

		if(isPlayAnimVichSpusck && !vichspusk.GetComponent<AudioSource>().isPlaying)
		{
			isPlayAnimVichSpusck = false;
			// The talk sprites replace the cutscene sprites for the dialogue, and ShowPetkuKiy
			// hides them again.
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(petkaPodKamnem);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = ShowPetkuKiy;
			petkaUbeg.gameObject.SetActive(false);
			vichspusk.gameObject.SetActive(false);
			vichTalk.gameObject.SetActive(true);
			petkaTalk.gameObject.SetActive(true);
		}

		// These two stages also require the sprite to be active, not only idle.
		if(isPlayAnimVichKiy && vichKiy.gameObject.activeSelf && !(vichKiy.IsAnimating()))
		{
			isPlayAnimVichKiy = false;
			ShowPetkuPdnyal();
		}

		if(isPlayAnimVichPodnyal && vichPetkuPodnyal.gameObject.activeSelf && !vichPetkuPodnyal.IsAnimating())
		{
			isPlayAnimVichPodnyal = false;
			LasrSpeechVzriv();
		}
	}

	void CheckDoska()
	{
		// With the board flag set, the board replaces blockGround. Otherwise blockGround stays and
		// the board is hidden.
		if(Singleton<SaveGame>.GetSingleton().gameInfo[keyDoska].AsBool)
		{
			blockGround.SetActive(false);
			doska.SetActive(true);
		}
		else
		{
			blockGround.SetActive(true);
			doska.SetActive(false);
		}
	}

	public void ActivatedDoska()
	{
		blockGround.SetActive(false);
		doska.SetActive(true);
		Singleton<SaveGame>.GetSingleton().gameInfo.Add(keyDoska,"true");
		// Placing the board also clears the "Doska" flag.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Doska","false");
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
	}

	void ShowVzriv()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		inDangeOld.SetActive(false);
		animVzriv.SetActive(true);
		isPlayAnimVzriv = true;
		// The characters are hidden and moved to the explosion marks, so they reappear there in
		// LasrSpeechVzriv.
		petkaH.SetActive(false);
		vichH.SetActive(false);
		petkaH.transform.position = pVrivPetka.position;
		vichH.transform.position = pVrivVich.position;
	}

	void ShowPetkaUbeg()
	{
		petkaUbeg.gameObject.SetActive(true);
		isPlayAnimPetkaUbeg = true;
		sharFirst.SetActive(true);
	}

	void ShowVichSpusk()
	{
		vichspusk.gameObject.SetActive(true);
		isPlayAnimVichSpusck = true;
	}

	public void ShowPetkuKiy()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		vichKiy.gameObject.SetActive(true);
		// This plays animation index 2 on vichKiy, and Update detects its end.
		vichKiy.PlayAnim(2);
		petkaUbeg.gameObject.SetActive(false);
		vichTalk.gameObject.SetActive(false);
		petkaTalk.gameObject.SetActive(false);
		sharFirst.SetActive(false);
		isPlayAnimVichKiy = true;
	}

	void ShowPetkuPdnyal()
	{
		vichKiy.gameObject.SetActive(false);
		vichPetkuPodnyal.gameObject.SetActive(true);
		vichPetkuPodnyal.PlayAnim(vichPetkuPodnyal.defaultAnim);
		isPlayAnimVichPodnyal = true;
	}

	void LasrSpeechVzriv()
	{
		petkaH.SetActive(true);
		vichH.SetActive(true);
		vichPetkuPodnyal.gameObject.SetActive(false);
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(LastSpeechVzriv);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = EndVzriv;
	}

	public void EndVzriv()
	{
		Debug.Log("End dunge vzriv");
		// Clearing "PlayVrivDinamita" keeps both this scene and Dung02_1C from replaying their
		// explosion steps on the next load.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("OpenDunge2","true");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("PlayVrivDinamita","false");
		inDangeNew.SetActive(true);
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
	}
}
