/*
 * Drives the office scene as a chain of saved flags. Each visit or talk plays a clip set, puts a
 * follow-up callback on the audio player's tempForItem, and writes the flags that select the next
 * step. The first visit queues a move to Secretar and sets AkciiGotovi. The next visit queues
 * DostalAkcii, whose animation Update watches before it puts the shares on the table and sets
 * gAkcii. TalkFurman then picks replies from the doctor, guarantor and concert flags.
 */
using UnityEngine;

public class KabinetC : MonoBehaviour {
	public SimpleTalkClip.STClip[] FirstTalk;
	public SimpleTalkClip.STClip[] ActiiGotovi;
	public SimpleTalkClip.STClip[] GetDoctor;
	public SimpleTalkClip.STClip[] NeShodili;
	public SimpleTalkClip.STClip[] NeedGarantii;
	public SimpleTalkClip.STClip[] IshemMuzikantov;
	public SimpleTalkClip.STClip[] VseGotovo;
	public PackedSprite furmanovDostal;
	public GameObject AkciiNaStole;
	bool isPlayAnim;
	// Use this for initialization
	void Start () {
		// Only one branch runs per load. The first visit sets AkciiGotovi to "true", so the shares
		// branch is reached on the following load, not on this one.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["FirstKabinet"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(FirstTalk);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = PerehodVSecretar;
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("FirstKabinet", "false");
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("AkciiGotovi", "true");
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("PoluchilPoderjku", "true");
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["AkciiGotovi"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(ActiiGotovi);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = DostalAkcii;
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("AkciiGotovi", "false");
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("NaytiDoktora", "true");
		}
		Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}
	

	// Update is called once per frame
	void Update () {
		if(isPlayAnim)
		{
			// Polled after DostalAkcii starts animation 2. Once it stops, animation 0 plays, the
			// shares object appears and gAkcii is stored, and clearing the flag keeps this to a
			// single pass.
			if(!furmanovDostal.IsAnimating())
			{
				isPlayAnim = false;
				furmanovDostal.PlayAnim(0);
				AkciiNaStole.SetActive(true);
				Singleton<SaveGame>.GetSingleton().gameInfo.Add("gAkcii", "true");
			}
		}
	}
	public void PerehodVSecretar()
	{
		Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Secretar");
	}
	public void DostalAkcii()
	{
		furmanovDostal.PlayAnim(2);
		isPlayAnim = true;
	}
	public void TalkFurman()
	{
		// The checks run in order and the first match wins. Example: with NaytiDoktora false,
		// NeedPoruchitel true and FurmanovDelaemKoncert unset, the reply is NeedGarantii and
		// FurmanovDelaemKoncert is set, so the next talk reaches the concert check. The
		// NeedPoruchitel test in the third branch always holds there, because the second branch
		// already caught the false case.
		if(Singleton<SaveGame>.GetSingleton().gameInfo["NaytiDoktora"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(GetDoctor);
			Singleton<AudioClipPlayer>.GetSingleton().tempForItem = GetDoctorEvent;
		}
		else if(!Singleton<SaveGame>.GetSingleton().gameInfo["NeedPoruchitel"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NeShodili);
		}
		else if(Singleton<SaveGame>.GetSingleton().gameInfo["NeedPoruchitel"].AsBool && !Singleton<SaveGame>.GetSingleton().gameInfo["FurmanovDelaemKoncert"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NeedGarantii);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("FurmanovDelaemKoncert", "true");
		}
		else if(!Singleton<SaveGame>.GetSingleton().gameInfo["KoncertGotov"].AsBool 
		        && Singleton<SaveGame>.GetSingleton().gameInfo["AnkaGotova"].AsBool 
		        && Singleton<SaveGame>.GetSingleton().gameInfo["PavlicGotov"].AsBool)
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(VseGotovo);
			Singleton<SaveGame>.GetSingleton().gameInfo.Add("KoncertGotov", "true");
		}
		else
		{
			Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(IshemMuzikantov);
		}
	}
	public void GetDoctorEvent()
	{
		// Ends the doctor step by setting ShowDoctor and opening the map.
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("NaytiDoktora", "false");
		Singleton<SaveGame>.GetSingleton().gameInfo.Add("ShowDoctor", "true");
		Singleton<UiZvezda>.GetSingleton().ShowMap(true);
	}
}
