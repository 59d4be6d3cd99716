/*
 * Turns petka's arrival at an exit point into a scene change or the map. PathFollower calls
 * ChangeLocation with the position reached, and each target point whose walk point matches exactly
 * on x and y fires.
 */
using UnityEngine;

public class CheangeLocation : Singleton<CheangeLocation> {
    public PoinOnUsedObject[] targetPoint;
    public GameObject lastLocation;
    void OnDestroy()
    {
        lastLocation = null;
        Resources.UnloadUnusedAssets();
    }

	// Use this for initialization
	void Start () {
        // Start caches the current location object found by the Location tag, and it is passed to
        // SwitchLoc as the location being left.
        lastLocation = GameObject.FindGameObjectWithTag("Location");
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void ChangeLocation(Vector3 posHero)
    {
        // There is no break, so if several targets share the same walk point, each one fires.
        foreach (PoinOnUsedObject temp in targetPoint)
        {
            // The float comparison is exact. It matches because PathFollower snaps the character
            // to each path point and compares against the finish point it was given.
            if (temp.WalkPoint.position.x == posHero.x)
            {
                if (temp.WalkPoint.position.y == posHero.y)
                {
                    Debug.Log("change Location on" + temp.location);
                    if(temp.location == "Map")
                    {
                        Debug.Log("ShowMap");
                        Singleton<UiZvezda>.GetSingleton().ShowMap(true);
                    }
                    else
                    {
                        CheangleLoactionString(temp.location);
                    }
                }
            }
        }
    }

  

   void OnDisable()
    {
        Singleton<CheangeLocation>.SetNull();
    }

    public void CheangleLoactionString(string temp)
    {
            Singleton<SwitchLocation>.GetSingleton().SwitchLoc(temp, lastLocation);
    }
}
