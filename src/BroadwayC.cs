/*
 * Sets up a street scene from saved flags and runs one character's dialogue and an item hand-over.
 * Start plays one-time arrival clips, places the characters, repositions the scene when arriving
 * from "KunstBox", and points the "In Shop" object's location at one of three shop variants.
 * GoToPioner walks both PathFollowers to their marks with ChekPlant as the shared Finish callback,
 * and PionerTalk then chooses a clip by testing flags in order. DatAkcii consumes the "GetAkcii"
 * flag and registers TakeBoock as the clip player's tempForItem.
 */
using UnityEngine;
//Broadway
public class BroadwayC : MonoBehaviour {
	public SimpleTalkClip.STClip[] FirstTalk;
	public SimpleTalkClip.STClip[] PosleMagazinaTalk;
	public SimpleTalkClip.STClip[] PionerFirstTalk;
	public SimpleTalkClip.STClip[] DefultTalk;
	public SimpleTalkClip.STClip[] GetAkcii;
	public SimpleTalkClip.STClip[] GetAkciiTow;
	public SimpleTalkClip.STClip[] NeDadim;
	public SimpleTalkClip.STClip[] OtdaetAkcii;
	public SimpleTalkClip.STClip[] GoNaKoncert;
	public SimpleTalkClip.STClip[] BaseKoncert;

	public PathFollower petka;
	public PathFollower vich;

	public Transform pointFotVich;
	public Transform pointForPetka;
	public TakeItemEvent boock;

	public GameObject triger1;
	public GameObject triger2;

	void OnDestroy (){
		FirstTalk = null;
		PosleMagazinaTalk = null;
		PionerFirstTalk = null;
		DefultTalk = null;
		GetAkcii = null;
		GetAkciiTow = null;
		NeDadim = null;
		OtdaetAkcii = null;
		GoNaKoncert = null;
		BaseKoncert = null;
		petka = null;
		vich = null;
		pointFotVich = null;
		pointForPetka = null;
		triger1 = null;
		triger2 = null;
		// The fields are nulled first, so this component holds no references to the clips and
		// objects when Resources.UnloadUnusedAssets frees assets that nothing uses.
		Resources.UnloadAsset (GameObject.Find ("Broadway"));
		Resources.UnloadUnusedAssets ();
	}

	// Use this for initialization
	void Start () {
		// The two one-time clips are tested independently, so a load with both flags set calls
		// PlayClicp twice in a row.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["FirstBrodwey"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(FirstTalk);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("FirstBrodwey","false");
		}
		if(Singleton<SaveGame>.GetSingleton().gameInfo["PosleMagazina"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(PosleMagazinaTalk);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("PosleMagazina","false");
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
		Singleton<SendCharacterPosition>.GetSingleton().PutCharacter();

		// Arriving from "KunstBox" swaps which trigger is active and moves this object to x =
		// -190, keeping its y and z.
		if(Singleton<SaveGame>.GetSingleton().lastLoaction == "KunstBox")
		{
			triger2.SetActive(false);
			triger1.SetActive(true);
			gameObject.transform.position = new Vector3(-190f,transform.position.y,transform.position.z);
		}

		// Order decides the shop. "ShopFirst" wins over everything, and "ShopOgr" needs
		// "PoluchilKuzmichChulok" set while "Ograbili" is still clear. Any other state gets
		// "Shop2".
		if(Singleton<SaveGame>.GetSingleton().gameInfo["ShopFirst"].AsBool)
		{
			GameObject.Find ("In Shop").GetComponent<PoinOnUsedObject>().location = "Shop1";
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["PoluchilKuzmichChulok"].AsBool && !Singleton<SaveGame>.GetSingleton().gameInfo["Ograbili"].AsBool)
		{
			GameObject.Find ("In Shop").GetComponent<PoinOnUsedObject>().location = "ShopOgr";
		}
		else
		{
			GameObject.Find ("In Shop").GetComponent<PoinOnUsedObject>().location = "Shop2";
		}
	}

	
	// Update is called once per frame
	void Update () {
	
	}

	public void GoToPioner()
	{
		// If either character is off its mark by x, both are sent walking. Only when both already
		// stand on their marks does the talk start at once.
		if(petka.gameObject.transform.position.x != pointForPetka.position.x || vich.gameObject.transform.position.x != pointFotVich.position.x)
		{
			petka.GoToPoint(pointForPetka.position);
			petka.Finish = ChekPlant;
			vich.GoToPoint(pointFotVich.position);
			vich.Finish = ChekPlant;
		}
		else
		{
			PionerTalk();
		}
	}



	public void ChekPlant()
	{
		// This runs from each follower's Finish callback. It talks only after both x positions
		// match their marks exactly.
		if(petka.gameObject.transform.position.x == pointForPetka.position.x)
		{
			if(vich.gameObject.transform.position.x == pointFotVich.position.x)
			{
				PionerTalk();
			}
		}
	}

	public void PionerTalk()
	{
		if(Singleton<SaveGame>.GetSingleton().gameInfo["PionerFirst"].AsBool)
		{
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("PionerFirst","false");
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(PionerFirstTalk);
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["GetBoockMitek"].AsBool && !Singleton<SaveGame>.GetSingleton().gameInfo["GetAkcii"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(GetAkcii);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("GetAkcii","true");
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["GetAkcii"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(GetAkciiTow);
		}
		else if(!Singleton<SaveGame>.GetSingleton().gameInfo["FurmanovDelaemKoncert"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(DefultTalk);
		}
		else if(!Singleton<SaveGame>.GetSingleton().gameInfo["PavlicGotov"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(GoNaKoncert);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("PavlicGotov","true");
		}
		else
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(BaseKoncert);
		}

	}

	public void DatAkcii()
	{
		Debug.Log("DaetAkcii");
		// Only an active "GetAkcii" request leads to the hand-over. Both "GetAkcii" and "Akcii"
		// are then reset to "false" and the UI returns to its default state.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["GetAkcii"].AsBool)
		{
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("GetAkcii","false");
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("Akcii","false");
			Singleton<UiZvezda>.GetSingleton().SetDefaultState();
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(OtdaetAkcii);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = TakeBoock;
		}
		else
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NeDadim);
		}
	}

	public void TakeBoock()
	{
		boock.StartEvent();
	}
}
