/*
 * Turns the first touch of each frame into a 2D raycast and dispatches the hit object by tag and
 * name: it can start talks, handle UI, skip speech, or walk a character. The checks in UseObject
 * are independent, so one object can trigger several of them.
 */
using UnityEngine;

public class Inputcontroller : MonoBehaviour {

	RaycastHit2D hit;
	
	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            // Only the Began phase counts, so holding or dragging a finger does not repeat the
            // action.
            if (touch.phase == TouchPhase.Began)
            {
                Ray finger = Camera.main.ScreenPointToRay(touch.position);
                hit = Physics2D.Raycast(finger.origin, finger.direction);
                if (hit.collider != null)
                {
                    UseObject(hit.transform.gameObject, hit.point);
                }
            }
        }

	}

	void UseObject(GameObject tempGO, Vector2 hitPoint){

			if (tempGO.tag == "Used")
			{
				Debug.Log("Use Object: " + tempGO.name);
				if (tempGO.GetComponent<SimpleTalk>() != null )
				{
			            tempGO.GetComponent<SimpleTalk>().Play();
			            // Characters with a pending Finish callback keep walking; all others are
			            // halted when a talk starts.
			            PathFollower[] tempHeros = GameObject.FindObjectsOfType<PathFollower>();
			            foreach (PathFollower temp in tempHeros)
			            {
			                if (temp.Finish == null)
			                {
			                    temp.StopFollow();
			                }
			            }
				}
			}
			if (tempGO.tag == "UI")
			{
				Debug.Log("Use UI");
                Singleton<UiZvezda>.GetSingleton().ShowZveda(false);
				if (tempGO.name == "CaseBack")
				{
					tempGO.transform.parent.gameObject.SetActive(false);
				}
				
			}
			if (tempGO.name == "StopTalkFrame")
			{
				Debug.Log("Skip Dialog");
				Singleton<AudioClipPlayer>.GetSingleton().StopPlayClip();
			}
			if (tempGO.name == "SkipFrame")
			{
				Debug.Log("Skip speech  in Case");
				Singleton<ScrollWiew>.GetSingleton().StopSpeech();
			}

			// This runs after the talk branch, so a used object with a SimpleTalk both starts its
			// talk and sends the character towards it.
			if( tempGO.name == "Ground" || tempGO.tag == "Used")
			{
                if (tempGO != null)
                {
                    // The hit point is flattened to z 0, and PathFollower sets depth itself.
                    Singleton<CharacterMoveControler>.GetSingleton().WalkToPoint(tempGO, new Vector3(hitPoint.x, hitPoint.y, 0));
                }
			}

	}
}
