/*
 * Runs a scene around the kuzmich PackedSprite, driven by gameInfo flags. Start decides whether
 * the first-visit intro plays or petka and vich simply walk to their points. TalkForKuzmich and
 * UsedEteketka pick clips by flags. The handover chain runs FollowToKuzmich, then AnimTakeOchki,
 * then Update, which waits for kuzmich clip 2 to end before firing takeOchkiEvent.
 */
using static SimpleTalkClip;
using UnityEngine;

public class PasekaC : MonoBehaviour {
    public STClip[] baseFirstTalk;
    public STClip[] dungeon06Talk;
    public STClip[] gdeFormula;
    public STClip[] daetOchki;
    public STClip[] lastSpeech;
    public STClip[] firstSpeechKuzmich;
    public STClip[] firstSpeechKuzmich_Petka;
    public STClip[] kuzmichUshel;
    
    public Transform pointTakeOchki;

    public PathFollower petka;
    public PathFollower vich;
    public Transform pointToPetka;
    public Transform pointToVich;

    public TakeItemEvent takeOchkiEvent;
    
    bool isPlayAnimOchki;
    // Use this for initialization
    void Start () {
        // When gOchki is false, both kuzmich objects are hidden and arrival plays kuzmichUshel
        // through CheckFolow_1; on a first visit, Vich_petkaGoToTalk later replaces these
        // callbacks.
        if (!Singleton<SaveGame>.GetSingleton().gameInfo["gOchki"].AsBool)
        {
            kuzmichVochkah.SetActive(false);
            kuzmichBezOchkov.SetActive(false);
            petka.Finish = CheckFolow_1;
            vich.Finish = CheckFolow_1;
        }
        if (Singleton<SaveGame>.GetSingleton().gameInfo["First_Paseka"].AsBool) {
            Singleton<SaveGame>.GetSingleton().gameInfo.Add("First_Paseka", "false");

            // Both walkers stay hidden during the intro clip and reappear in Vich_petkaGoToTalk.
            petka.gameObject.SetActive(false);
            vich.gameObject.SetActive(false);
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(firstSpeechKuzmich);
            Singleton<AudioClipPlayer>.GetSingleton().tempForItem = Vich_petkaGoToTalk;
            kuzmich.PlayAnim(1);
        } else {
            petka.GoToPoint(pointToPetka.position);
            vich.GoToPoint(pointToVich.position);
        }
        
        Singleton<UiZvezda>.GetSingleton().ShowLoadingScreen(false);
	}

    public void TalkForKuzmich()
    {
        
        // Get_Formulu is tested first, so once dungeon06Talk has set it, later calls play
        // gdeFormula.
        if (Singleton<SaveGame>.GetSingleton().gameInfo["Get_Formulu"].AsBool)
        {
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(gdeFormula);
        }
        else if (Singleton<SaveGame>.GetSingleton().gameInfo["First_Dung06"].AsBool)
        {
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(dungeon06Talk);
            Singleton<SaveGame>.GetSingleton().gameInfo.Add("Get_Formulu", "true");
        }
        else
        {
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(baseFirstTalk);
        }
    }

    public void UsedEteketka()
    {
        // Does nothing until Get_Formulu is set.
        if (Singleton<SaveGame>.GetSingleton().gameInfo["Get_Formulu"].AsBool)
        {
            Singleton<UiZvezda>.GetSingleton().SetDefaultState();
            Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(daetOchki);
            Singleton<AudioClipPlayer>.GetSingleton().tempForItem = FollowToKuzmich;
        }
    }

    void FollowToKuzmich()
    {

        petka.GoToPoint(pointTakeOchki.position);
        petka.Finish = AnimTakeOchki;
    }

    public void AnimTakeOchki()
    {
        // Clearing Finish keeps later petka walks from rerunning this step.
        petka.Finish = null;
        isPlayAnimOchki = true;
        kuzmich.PlayAnim(2);
        Debug.Log("play");
        Singleton<SaveGame>.GetSingleton().gameInfo.Add("Etiketka","false");
    }

    public GameObject kuzmichVochkah;
    public GameObject kuzmichBezOchkov;
	
    void Update()
    {
        if (isPlayAnimOchki)
        {
            // The follow-up runs once: takeOchkiEvent starts, the kuzmich objects are swapped, the
            // flag is cleared and kuzmich returns to clip 0.
            if (!kuzmich.IsAnimating())
            {
                takeOchkiEvent.StartEvent();
                KuzmichBezOchkov();
                isPlayAnimOchki = false;
                kuzmich.PlayAnim(0);
            }
        }
    }

    public void KuzmichBezOchkov()
    {
        kuzmichVochkah.SetActive(false);
        kuzmichBezOchkov.SetActive(true);
    }

    /// <summary>
    /// Restores the walkers hidden in Start and sends both to their points, with ChekFolowToPoint
    /// as Finish.
    /// </summary>
    public void Vich_petkaGoToTalk()
    {
        petka.gameObject.SetActive(true);
        vich.gameObject.SetActive(true);
        Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(false);
        Singleton<UiZvezda>.GetSingleton().SetDefaultState();
        petka.GoToPoint(pointToPetka.position);
        petka.Finish = ChekFolowToPoint;
        vich.GoToPoint(pointToVich.position);
        vich.Finish = ChekFolowToPoint;
    }

    public PackedSprite kuzmich;
    
    /// <summary>
    /// Both followers share this callback, and it compares x exactly. The clip plays only when both
    /// stand on their targets, so whichever arrives second triggers it.
    /// </summary>
    public void ChekFolowToPoint()
    {
        if (petka.gameObject.transform.position.x == pointToPetka.position.x)
        {
            if (vich.gameObject.transform.position.x == pointToVich.position.x)
            {
                Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(firstSpeechKuzmich_Petka);
                Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton(true);
                Singleton<UiZvezda>.GetSingleton().SetDefaultState();
            }
        }
    }

    /// <summary>
    /// Same two-target check as ChekFolowToPoint, but it plays kuzmichUshel and leaves the UI
    /// unchanged.
    /// </summary>
    public void CheckFolow_1()
    {
        if (petka.gameObject.transform.position.x == pointToPetka.position.x)
        {
            if (vich.gameObject.transform.position.x == pointToVich.position.x)
            {
                Singleton<AudioClipPlayer>.GetSingleton().PlayClicp(kuzmichUshel);
            }
        }
    }
    
    
}
