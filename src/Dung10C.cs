/*
 * Handles a hole, a can and a lever. Placing the empty can sets Chan_Plant; Petka pulling the
 * lever plays either a drop falling into the empty hole or the can filling, and filling swaps in
 * the full can with Chan_PlantPolniy. Vich then takes the full can, which sets ChanLava, the item
 * Dung05 spends on the fire pillar. Each action walks a character, hides it behind a PackedSprite
 * animation, and Update polls that animation to run its end step.
 */
using UnityEngine;

public class Dung10C : MonoBehaviour {

	public SimpleTalkClip.STClip[] firstSpeech;
	public SimpleTalkClip.STClip[] petkaRubilnikspeech;


	public PathFollower petka;
	public Transform useRubilnik;
	public PackedSprite animRichag;
	public PackedSprite animLKaplyaInHole;
	public PackedSprite animKaplyaNaberal;
	public GameObject richagObject;

	/// <summary>
	/// Each flag is raised when its animation starts and cleared in Update before its end method
	/// runs.
	/// </summary>
	bool isPlayanimRichag = false;
	bool isPlayAnimKaplya1 = false;
	bool isPlayAnimNaberal = false;

	public GameObject ChanInHole;
	public GameObject PolniyChan;
	public SimpleTalkClip.STClip[] vichTalkOnChan;
	public Transform pointTakeChan;
	public PathFollower vich;
	public PackedSprite vichAnim;
	bool isAnimVich = false;


	void Start () {

		if(Singleton<SaveGame>.GetSingleton().gameInfo["Dung10_First_Zahod"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(firstSpeech,0,null);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("Dung10_First_Zahod","false");

		}

		// The two can states are restored independently, so both objects show if both flags are
		// true.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["Chan_PlantPolniy"].AsBool)
		{
			PolniyChan.SetActive(true);

		}

		if(Singleton<SaveGame>.GetSingleton().gameInfo["Chan_Plant"].AsBool)
		{
			ChanInHole.SetActive(true);
		
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}
	

	void Update () {

		if(isPlayanimRichag && ! animRichag.IsAnimating())
		{
			isPlayanimRichag = false;
			EndRichag();
		}


		if(isPlayAnimNaberal && ! animKaplyaNaberal.IsAnimating())
		{
			isPlayAnimNaberal = false;
			EndChanNaberal();
		}

		if(isPlayAnimKaplya1 && ! animLKaplyaInHole.IsAnimating())
		{
			isPlayAnimKaplya1 = false;
			EndKaplyaInHole();
		}


		if(isAnimVich && ! vichAnim.IsAnimating())
		{
			isAnimVich = false;
			EndanimVich();
		}
	}



	public void UseRichag()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(petkaRubilnikspeech,0,null);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem = FollowToRubilnik;
	}

	public void FollowToRubilnik()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		petka.GoToPoint(useRubilnik.position);
		petka.Finish = playAnimRichag;
	}

	public void playAnimRichag()
	{
		animRichag.gameObject.SetActive(true);
		animRichag.PlayAnim(0);
		petka.gameObject.SetActive(false);

		isPlayanimRichag = true;

		// The lever object is hidden while the lever animation plays and shown again in EndRichag.
		richagObject.SetActive(false);





	}


	public void EndRichag()
	{
		petka.gameObject.SetActive(true);
		animRichag.gameObject.SetActive(false);


		richagObject.SetActive(true);
		// Either can flag counts, so pulling with a full can already present plays the filling
		// again and rewrites the same flags.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["Chan_Plant"].AsBool || Singleton<SaveGame>.GetSingleton().gameInfo["Chan_PlantPolniy"].AsBool)
		{
			ChanNaberal();
		}
		else
		{
		// With no can, a drop falls into the empty hole and nothing is saved.
		animLKaplyaInHole.gameObject.SetActive(true);
		animLKaplyaInHole.PlayAnim(0);
		isPlayAnimKaplya1 = true;
		}
	}



	void EndKaplyaInHole()
	{
		Singleton<UiZvezda>.GetSingleton().Use();
		animLKaplyaInHole.gameObject.SetActive(false);
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
	}


	void ChanNaberal()
	{

		animKaplyaNaberal.gameObject.SetActive(true);
		animKaplyaNaberal.PlayAnim(0);
		isPlayAnimNaberal = true;





	}

	void EndChanNaberal()
	{
		Singleton<UiZvezda>.GetSingleton().Use();
		animKaplyaNaberal.gameObject.SetActive(false);
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		ChanInHole.SetActive(false);
		PolniyChan.SetActive(true);
		// Clears the empty-can flag and sets the full one, so Start shows only the full can next
		// time.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Chan_Plant","false");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Chan_PlantPolniy","true");

	}


	public void ChanPlant()
	{
		ChanInHole.SetActive(true);
		ChanInHole.audio.Play();
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Chan","false");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Chan_Plant","true");
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		Singleton<UiZvezda>.GetSingleton().Hand();
	}


	public void VichTakeItem()
	{
		Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(vichTalkOnChan,0,null);
		Singleton<AudioClipPlayer>.GetSingleton().tempForItem  = VichFollowToChan;
	}
	
	public void VichFollowToChan()
	{
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
		Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		vich.GoToPoint(pointTakeChan.position);
		vich.Finish = AnimToChan;
	}
	
	public void AnimToChan()
	{
		vichAnim.gameObject.SetActive(true);
		vichAnim.PlayAnim(1);
		vich.gameObject.SetActive(false);
		isAnimVich = true;
		// The full can disappears when the pickup animation starts; its save flags change only in
		// EndanimVich.
		PolniyChan.SetActive(false);
		
	}

	void EndanimVich()
	{
		Singleton<UiZvezda>.GetSingleton().Vich();
		vichAnim.gameObject.SetActive(false);
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("ChanLava","true");
		// Setting Chan_PlantPolniy false removes the full can on later loads, and ChanLava true is
		// the item flag that Dung05's PlantStolbFire later clears.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("Chan_PlantPolniy","false");
		vich.gameObject.SetActive(true);
	}

}
