/*
 * Runs one scene as a chain of save flags, clips and animations. Start picks which scene objects
 * are shown from gameInfo flags. TalkVrach reads the flags in a fixed order and either plays a
 * clip or starts a step, and each step records new flags so that later calls land in a later
 * branch. Steps that must wait are chained in three ways: by handing the next method to
 * AudioClipPlayer.tempForItem, by assigning it to PathFollower.Finish, or by setting a bool that
 * Update polls until a PackedSprite stops animating. The closing chain ends in EndTalk, which
 * plays an outro movie and then changes location to Liberty.
 */
using System.Collections;
using static SimpleTalkClip;
using UnityEngine;

public class OperaciaC : MonoBehaviour
{
    public STClip[] FirstTalk;
    public STClip[] NeddAnasteziya;
    public STClip[] PrinesliAnaSteziyu;
    public STClip[] NetOsistenta;
    public STClip[] PrisheAsistent;
    public STClip[] NetRubina;
    public STClip[] Barter;
    public STClip[] PrinesliRubin;
    public STClip[] BesPoruhitelya;
    public STClip[] PoruchitelFurmanov;
    public STClip[] OrganizaciyaKoncerta;
    public STClip[] KoncertFurmanov;
    public STClip[] GarantiiFurm;

    public GameObject OldHirurg;
    public GameObject NewHirurg;
    public GameObject Billi;

    public PathFollower petka;
    public PathFollower vich;

    public Transform pointTelefon;
    public Transform pointVichShtora;

    public GameObject TelefonAnim;
    public GameObject PetkaTalkTelefon;
    public GameObject OldTelefon;

    public GameObject Shtora;
    public GameObject EndFrame;
    
    private void Start()
    {
        // On the first visit this plays the opening clip and records NeedAnasteziya, so TalkVrach
        // starts from its first branch; because of the else-if, Billi is only shown on later
        // visits.
        if (Singleton<SaveGame>.GetSingleton().gameInfo["FirstAperacia"].AsBool)
        {
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(FirstTalk);
            Singleton<SaveGame>.GetSingleton().gameInfo.Add("FirstAperacia", "false");
            Singleton<SaveGame>.GetSingleton().gameInfo.Add("NeedAnasteziya", "true");
        } else if (Singleton<SaveGame>.GetSingleton().gameInfo["BilliVzyaliNaRabotu"].AsBool)
        {
            Billi.SetActive(true);
        }

        // Exactly one of OldHirurg and NewHirurg is active, chosen by FurmanovDelaemKoncert.
        if (Singleton<SaveGame>.GetSingleton().gameInfo["FurmanovDelaemKoncert"].AsBool)
        {
            OldHirurg.SetActive(false);
            NewHirurg.SetActive(true);
        }
        else
        {
            OldHirurg.SetActive(true);
            NewHirurg.SetActive(false);
        }
        
        
        Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
    }

    /// <summary>
    /// Branches are tested top to bottom and only the first match runs. Example: after the Rubin
    /// step, NeedRubin stays true but Rubin is false and NeedPoruchitel is true, so both NeedRubin
    /// tests fail and the NeedPoruchitel branches are reached.
    /// </summary>
    public void TalkVrach()
    {
        if (Singleton<SaveGame>.GetSingleton().gameInfo["NeedAnasteziya"].AsBool &&
            !Singleton<SaveGame>.GetSingleton().gameInfo["Otdal"].AsBool &&
            !Singleton<SaveGame>.GetSingleton().gameInfo["NeedAsistent"].AsBool)
        {
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NeddAnasteziya);
        } else if (Singleton<SaveGame>.GetSingleton().gameInfo["NeedAnasteziya"].AsBool &&
                   Singleton<SaveGame>.GetSingleton().gameInfo["Otdal"].AsBool &&
                   !Singleton<SaveGame>.GetSingleton().gameInfo["NeedAsistent"].AsBool)
        {
            // Once Otdal is set, OldHirurg is swapped for animAnasteziya clip 1 and the flag that
            // Update polls is raised; the Zvezda button stays off until that step ends.
            animAnasteziya.gameObject.SetActive(true);
            OldHirurg.SetActive(false);
            animAnasteziya.PlayAnim(1);
            isPlayAnimAnasteziya = true;
            Singleton<UiZvezda>.GetSingleton().SetDefaultState();
            Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
        } else if (Singleton<SaveGame>.GetSingleton().gameInfo["NeedAsistent"].AsBool &&
                   !Singleton<SaveGame>.GetSingleton().gameInfo["BilliVzyaliNaRabotu"].AsBool)
        {
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NetOsistenta);
        } else if (Singleton<SaveGame>.GetSingleton().gameInfo["NeedAsistent"].AsBool &&
                   Singleton<SaveGame>.GetSingleton().gameInfo["BilliVzyaliNaRabotu"].AsBool)
        {
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(PrisheAsistent);
            // Moving the flags from NeedAsistent to NeedRubin sends the next TalkVrach call to the
            // NeedRubin branches.
            Singleton<SaveGame>.GetSingleton().gameInfo.Add("NeedRubin", "true");
            Singleton<SaveGame>.GetSingleton().gameInfo.Add("NeedAsistent", "false");
        } else if (Singleton<SaveGame>.GetSingleton().gameInfo["NeedRubin"].AsBool &&
                   !Singleton<SaveGame>.GetSingleton().gameInfo["Rubin"].AsBool &&
                   !Singleton<SaveGame>.GetSingleton().gameInfo["NeedPoruchitel"].AsBool)
        {
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(NetRubina);
        } else if (Singleton<SaveGame>.GetSingleton().gameInfo["NeedRubin"].AsBool &&
                   Singleton<SaveGame>.GetSingleton().gameInfo["Rubin"].AsBool)
        {
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(Barter);
            // The Rubin animation is deferred to tempForItem rather than started here.
            Singleton<AudioClipPlayer>.GetSingleton().tempForItem = PlayAnimRubin;
        } else if (Singleton<SaveGame>.GetSingleton().gameInfo["NeedPoruchitel"].AsBool &&
                   !Singleton<SaveGame>.GetSingleton().gameInfo["FurmanovDelaemKoncert"].AsBool)
        {
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(BesPoruhitelya);
        } else if (Singleton<SaveGame>.GetSingleton().gameInfo["NeedPoruchitel"].AsBool &&
                   Singleton<SaveGame>.GetSingleton().gameInfo["FurmanovDelaemKoncert"].AsBool &&
                   !Singleton<SaveGame>.GetSingleton().gameInfo["KoncertGotov"].AsBool)
        {
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(PoruchitelFurmanov);
            Debug.Log("FurmanovPoruchilsya");
        } else if (Singleton<SaveGame>.GetSingleton().gameInfo["KoncertGotov"].AsBool)
        {
            Debug.Log("Konec Igri");
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(OrganizaciyaKoncerta);
            // Starts the closing chain: ZvonitTelefon, TalkGarantiFurm, VeshaitTrubku and
            // PlayAnimShtora, then through Update and ZvonitTelTow to PetkaPodoshel and EndTalk.
            Singleton<AudioClipPlayer>.GetSingleton().tempForItem = ZvonitTelefon;
        }
        
    }

    public void ZvonitTelefon()
    {
        Singleton<UiZvezda>.GetSingleton().SetDefaultState();
        Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
        TelefonAnim.SetActive(true);
        OldTelefon.SetActive(false);
        petka.GoToPoint(pointTelefon.position);
        // Finish is assigned right after GoToPoint, and TalkGarantiFurm is the next step of the
        // chain.
        petka.Finish = TalkGarantiFurm;
    }

    public void TalkGarantiFurm()
    {
        // The walking petka is swapped for PetkaTalkTelefon while the call clip plays;
        // VeshaitTrubku restores both.
        TelefonAnim.SetActive(false);
        petka.gameObject.SetActive(false);
        PetkaTalkTelefon.SetActive(true);
        Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(GarantiiFurm);
        Singleton<AudioClipPlayer>.GetSingleton().tempForItem = VeshaitTrubku;
    }

    public void VeshaitTrubku()
    {
        
        Singleton<UiZvezda>.GetSingleton().SetDefaultState();
        Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
        // Undoes the swaps made in TalkGarantiFurm before vich walks to pointVichShtora.
        petka.gameObject.SetActive(true);
        PetkaTalkTelefon.SetActive(false);
        OldTelefon.SetActive(true);
        vich.GoToPoint(pointVichShtora.position);
        vich.Finish = PlayAnimShtora;
    }

    public void PlayAnimShtora()
    {
        
        Shtora.SetActive(true);
        // vich and NewHirurg are hidden behind Shtora clip 2, and isPlayShtora lets Update call
        // ZazvonilTow when the clip ends.
        Shtora.GetComponent<PackedSprite>().PlayAnim(2);
        vich.gameObject.SetActive(false);
        NewHirurg.SetActive(false);
        isPlayShtora = true;
    }

    void ZazvonilTow()
    {
        // Lets Update start the ZvonitTelTow coroutine.
        StartCoroutine(ZvonitTelTow());
    }

    public void PetkaPodoshel()
    {
        // Same swap as in TalkGarantiFurm, but the clip is KoncertFurmanov and the chain ends in
        // EndTalk.
        TelefonAnim.SetActive(false);
        petka.gameObject.SetActive(false);
        PetkaTalkTelefon.SetActive(true);
        Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(KoncertFurmanov);
        Singleton<AudioClipPlayer>.GetSingleton().tempForItem = EndTalk;
    }

    public void EndTalk()
    {
        Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
        // The loading screen is shown before the movie and the location change, and the Zvezda
        // button stays off.
        Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(true);
        Debug.Log("Send GA");
        GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>().LogEvent(new EventHitBuilder()
                .SetEventCategory("EndGame")
                .SetEventAction("Unlocked"));
        // Both branches play the movie for the current language. The else branch also stores
        // IS_SHOW_OUTRO and saves PlayerPrefs, so the key exists on later runs.
        if (PlayerPrefs.HasKey("IS_SHOW_OUTRO"))
        {
            if (ImLoc.Lang == "RU")
            {
                Handheld.PlayFullScreenMovie("outro-RU.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
            }
            else
            {
                Handheld.PlayFullScreenMovie("outro-EN.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
            }
        }
        else
        {
            PlayerPrefs.SetInt("IS_SHOW_OUTRO", 1);

            if (ImLoc.Lang == "RU")
            {
                Handheld.PlayFullScreenMovie("outro-RU.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
            }
            else
            {
                Handheld.PlayFullScreenMovie("outro-EN.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
            }
            PlayerPrefs.Save();
        }

        // The location change runs in a coroutine after the movie call.
        StartCoroutine(LoadStatuya());
    }

    IEnumerator LoadStatuya()
    {
        
        // Two end-of-frame waits come before EndFrame is shown. Then five seconds pass before
        // LastSpeechLiberty is recorded and the Liberty location is loaded.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        EndFrame.SetActive(true);
        yield return new WaitForSeconds(5f);

        Debug.Log("LoadStatuya");
        Singleton<SaveGame>.GetSingleton().gameInfo.Add("LastSpeechLiberty", "true");
        Singleton<CheangeLocation>.GetSingleton().CheangleLoactionString("Liberty");
        
    }

    /// <summary>
    /// Follow-up to animAnasteziya clip 1. Swapping NeedAnasteziya for NeedAsistent moves TalkVrach
    /// to its NetOsistenta and PrisheAsistent branches.
    /// </summary>
    void PlayTalkAnasteziya()
    {
        Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(PrinesliAnaSteziyu);
        Singleton<SaveGame>.GetSingleton().gameInfo.Add("Anasteziya", "false");
        Singleton<SaveGame>.GetSingleton().gameInfo.Add("NeedAsistent", "true");
        Singleton<SaveGame>.GetSingleton().gameInfo.Add("NeedAnasteziya", "false");
    }

    public void PlayAnimRubin()
    {
        Singleton<UiZvezda>.GetSingleton().SetDefaultState();
        Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
        OldHirurg.SetActive(false);
        animAnasteziya.gameObject.SetActive(true);
        animAnasteziya.PlayAnim(0);
        isPlayAnimRubin = true;
    }

    /// <summary>
    /// Follow-up to clip 0. Clearing Rubin and setting NeedPoruchitel keeps later calls out of both
    /// NeedRubin branches.
    /// </summary>
    void PlayTalkRubin()
    {
        
        Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(PrinesliRubin);
        Singleton<SaveGame>.GetSingleton().gameInfo.Add("Rubin", "false");
        Singleton<SaveGame>.GetSingleton().gameInfo.Add("NeedPoruchitel", "true");
    }
    
    /// <summary>
    /// One PackedSprite serves both animations: clip 1 for the Anasteziya step and clip 0 for the
    /// Rubin step.
    /// </summary>
    public PackedSprite animAnasteziya;

    bool isPlayAnimAnasteziya;
    bool isPlayAnimRubin;
    /// <summary>
    /// Each flag marks an animation in progress. When IsAnimating turns false, the flag is cleared
    /// first so the follow-up runs once; then the sprite is hidden, OldHirurg is restored and the
    /// matching talk method runs.
    /// </summary>
    void Update()
    {
        if (isPlayAnimAnasteziya)
        {
            if (!animAnasteziya.IsAnimating())
            {
                isPlayAnimAnasteziya = false;
                animAnasteziya.gameObject.SetActive(false);
                OldHirurg.SetActive(true);
                PlayTalkAnasteziya();
            }
        }

        if (isPlayAnimRubin)
        {
            if (!animAnasteziya.IsAnimating())
            {
                isPlayAnimRubin = false;
                animAnasteziya.gameObject.SetActive(false);
                OldHirurg.SetActive(true);
                PlayTalkRubin();
            }
        }

        if (isPlayShtora)
        {
            // Shtora stays active after its clip, and only the phone coroutine is started.
            if (!Shtora.GetComponent<PackedSprite>().IsAnimating())
            {
                isPlayShtora = false;
                ZazvonilTow();
            }
        }
    }

    IEnumerator ZvonitTelTow()
    {
        TelefonAnim.SetActive(true);
        TelefonAnim.GetComponent<PackedSprite>().PlayAnim(2);
        OldTelefon.SetActive(false);
        // The phone animation runs for four seconds before PetkaPodoshel.
        yield return new WaitForSeconds(4f);
        PetkaPodoshel();
    }

    private bool isPlayShtora;
}
