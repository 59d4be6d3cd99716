/*
 * Runs a conversation whose outcome depends on quest flags in the SaveGame's gameInfo. TalkKuzmich
 * either plays a base clip where the characters stand or, once "MestActiveted" is set, walks both
 * PathFollowers to their marks. Each follower's Finish callback runs ChekPlant, which starts
 * TalkForPointKuzmich only when both have arrived. TalkForPointKuzmich picks one clip set from the
 * flags and records progress by adding flag values, so repeated talks move the quest forward.
 */
using UnityEngine;

public class BadAveC : MonoBehaviour {
	public SimpleTalkClip.STClip[] BaseTalk;
	public SimpleTalkClip.STClip[] GetChulock;
	public SimpleTalkClip.STClip[] GdeChulock;
	public SimpleTalkClip.STClip[] PoluchiclChulock;
	public SimpleTalkClip.STClip[] PlanOgrobleniya;
	public SimpleTalkClip.STClip[] KlasnoOgrabili;
	public SimpleTalkClip.STClip[] NeBudemEgoBespokoit;
	public SimpleTalkClip.STClip[] NeedAnasteziya;
	public SimpleTalkClip.STClip[] Obmen; 

	public PathFollower petka;
	public PathFollower wich;
	public Transform pPoint;
	public Transform wPoint;

	// Use this for initialization
	void Start () {
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void TalkKuzmich()
	{
		if(!Singleton<SaveGame>.GetSingleton().gameInfo["MestActiveted"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(BaseTalk);
		}
		else
		{
			FollowToKuzmich();
		}
	}

	public void FollowToKuzmich()
	{
		petka.GoToPoint(pPoint.position);
		// Both followers share ChekPlant as their Finish callback. The first to arrive finds the
		// other still off its mark and does nothing, and the second arrival starts the talk.
		petka.Finish = ChekPlant;
		wich.GoToPoint(wPoint.position);
		wich.Finish = ChekPlant;
	}

	public void ChekPlant()
	{
		// Arrival is judged only by exact equality of x; y and z are not compared.
		if(petka.gameObject.transform.position.x == pPoint.position.x)
		{
			if(wich.gameObject.transform.position.x == wPoint.position.x)
			{
				TalkForPointKuzmich();
				// Both callbacks are cleared once the talk starts, so a later arrival does not
				// re-enter this check until FollowToKuzmich assigns them again.
				wich.Finish = null;
				petka.Finish = null;
			}
		}
	}

	public void TalkForPointKuzmich()
	{
		Debug.Log("talk");
		// Branches are tested in order and only the first match plays. Example: with
		// "MestActiveted" true and "GetChulock" false, the GetChulock clip plays and "GetChulock"
		// is added as "true", so the next talk falls through to the "Chulock" test.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["MestActiveted"].AsBool && !Singleton<SaveGame>.GetSingleton().gameInfo["GetChulock"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(GetChulock);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("GetChulock","true");
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["Chulock"].AsBool)
		{
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("Chulock","false");
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(PoluchiclChulock);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("PoluchilKuzmichChulok","true");
			Singleton<UiZvezda>.GetSingleton().SetDefaultState();
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["PoluchilKuzmichChulok"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(PlanOgrobleniya);
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["Ograbili"].AsBool)
		{
			// Under "Ograbili", the KlasnoOgrabili clip plays only while "KlasnoOgrabiliFirst" is
			// set, and that flag is then cleared. Later talks test the "NeedAnasteziya" and
			// "Shpric" steps in order.
			if(Singleton<SaveGame>.GetSingleton().gameInfo["KlasnoOgrabiliFirst"].AsBool)
			{
				Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(KlasnoOgrabili);
				Singleton<SaveGame>.GetSingleton().gameInfo.Add("KlasnoOgrabiliFirst","false");
			}
			else if(Singleton<SaveGame>.GetSingleton().gameInfo["NeedAnasteziya"].AsBool && !Singleton<SaveGame>.GetSingleton().gameInfo["GetShpric"].AsBool && !Singleton<SaveGame>.GetSingleton().gameInfo["Otdal"].AsBool)
			{
				Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NeedAnasteziya);
				Singleton<SaveGame>.GetSingleton().gameInfo.Add("GetShpric","true");
			}
			else if(Singleton<SaveGame>.GetSingleton().gameInfo["GetShpric"].AsBool && Singleton<SaveGame>.GetSingleton().gameInfo["Shpric"].AsBool)
			{
				Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(Obmen);
				Singleton<SaveGame>.GetSingleton().gameInfo.Add("GetShpric","true");
				Singleton<SaveGame>.GetSingleton().gameInfo.Add("Shpric","false");
				Singleton<SaveGame>.GetSingleton().gameInfo.Add("Anasteziya","true");
				Singleton<SaveGame>.GetSingleton().gameInfo.Add("Otdal","true");
				Singleton<UiZvezda>.GetSingleton().SetDefaultState();
			}
			else
			{
				Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NeBudemEgoBespokoit);
			}
		}
		else
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(GdeChulock);
		}
	}
}
