/*
 * Scrolls a location object horizontally when Petka walks into this trigger, freezing the walkers
 * during the move and handing off to the next trigger afterwards. The trigger calls
 * MoveLocationToPoint, which sends both PathFollowers to their own positions and, when vich is
 * set, sends vich to Petka and makes ChekPlant both Finish delegates. ChekPlant starts the move
 * through MoveLocationToPoint_2 only once vich and Petka share an x. StartMoveloc hides the walk
 * animations and sets isMove; Update slides Location to Xpos, then StopMove restores UI and
 * animation state, activates NextMoveLocation and deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class MoveLocation : MonoBehaviour {


	public float Xpos;
	/// <summary>
	/// Target keeps Location's starting y and z; only x is replaced by Xpos.
	/// </summary>
	private Vector3 postLocation;
	public GameObject Location;
	public float speed;

	private bool isMove;
	public PathFollower petka;
	public PathFollower vich;
	public GameObject NextMoveLocation;

	public MoveAnimationChar petkaAnimWalk;
	public MoveAnimationChar vichAnimWalk;

	/// <summary>
	/// Blocks a second trigger until StopMove clears it.
	/// </summary>
	private bool isPlay;

	void Start () 
	{
		postLocation = Location.transform.position;
		postLocation.x = Xpos;
	}
	
	void Update () 
	{
		if (isMove) 
		{
			// Moves at speed units per second; e.g. speed 5 at 0.02 s per frame covers 3 units in
			// 30 frames.
			Location.transform.position = Vector3.MoveTowards(Location.transform.position, postLocation, speed * Time.deltaTime );

			// Exact float equality works here because MoveTowards returns the target itself once
			// it is within one step.
			if (Location.transform.position.x == Xpos) 
			{
				isMove = false;
				StopMove();
			}
		}
	}

	public void Temp () 
	{
	}

	void OnTriggerEnter2D(Collider2D other) 
	{

		// Matches the entering object by its exact name.
		if (other.gameObject.name == "Petka" && !isPlay) 
		{
			Debug.Log("Move Location");
			isPlay  = true;
			MoveLocationToPoint();
		}
	}

	public void MoveLocationToPoint () 
	{
		petka.GoToPoint(petka.gameObject.transform.position);
		vichAnimWalk.transform.parent.gameObject.GetComponent<PathFollower>().GoToPoint(vichAnimWalk.transform.parent.gameObject.transform.position);
		// Replaced by ChekPlant below when vich is set; otherwise petka's Finish starts the move
		// directly.
		petka.Finish = MoveLocationToPoint_2;
		if (vich != null) {
			Singleton<UiZvezda>.GetSingleton().SetDefaultState();
			Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton (false);
			vich.GoToPoint (petka.gameObject.transform.position);
			vich.Finish = ChekPlant;
			petka.Finish = ChekPlant;
					} else {
						petka.waitEndMove = true;
			petkaAnimWalk.isNotWorck = true;
			vichAnimWalk.isNotWorck = true;
					}
	}

	public void ChekPlant () 
	{
		if (petka.gameObject.transform.position.x == petka.gameObject.transform.position.x) {
			// If vich and Petka differ in x when this runs, nothing starts here.
			if (vich.gameObject.transform.position.x == petka.gameObject.transform.position.x) {
				MoveLocationToPoint_2 ();
				petka.waitEndMove = true;
			petkaAnimWalk.isNotWorck = true;
			vichAnimWalk.isNotWorck = true;
			}
		}
	}

	public void MoveLocationToPoint_2 ()
	{
		StartCoroutine(StartMoveloc());
	}
	
	
	private void StopMove () 
	{
		Singleton<UiZvezda>.GetSingleton().Walk();
		Singleton<UiZvezda>.GetSingleton().SetActiveZvezdaButton (true);
		petka.waitEndMove = false;
		NextMoveLocation.SetActive(true);
		petkaAnimWalk.DefPos();
		vichAnimWalk.DefPos();
		petkaAnimWalk.isNotWorck = false;
		vichAnimWalk.isNotWorck = false;
		isPlay = false;
		// With isPlay reset and this object inactive, the trigger fires again only after something
		// reactivates it.
		gameObject.SetActive(false);
	}
	
	private IEnumerator StartMoveloc () 
	{
		yield return new WaitForEndOfFrame();
		// The two frame waits space setting waitEndMove from hiding the animations and starting
		// the move.
		petka.waitEndMove = true;
		yield return new WaitForEndOfFrame();
		petkaAnimWalk.HideAnim();
		vichAnimWalk.HideAnim();
		petkaAnimWalk.isNotWorck = true;
		vichAnimWalk.isNotWorck = true;
		isMove = true;
	}


}
