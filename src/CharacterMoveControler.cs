/*
 * Routes a tap to one of the two characters, petka or vich, depending on the UiZvezda mode, and
 * holds the scene's depth and zoom reference points. PathFollower reads these points in its Start
 * to scale characters by height.
 */
using UnityEngine;

public class CharacterMoveControler : Singleton<CharacterMoveControler>
{
    public Transform petka, vich;
    public Transform topPosition;
    public Transform botPosition;
    public float yCof, cofZ;
    public Transform zoomTop, zoomBot;
    public float zommCoof;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The outcome depends on the UiZvezda mode. In Walk mode only petka moves, unless a used
    /// object is tapped. In Vich mode only vich moves, and only on ground. Any other mode leaves
    /// both characters still.
    /// </summary>
    public void WalkToPoint(GameObject usedObject, Vector3 point)
    {
        if (Singleton<UiZvezda>.GetSingleton().stateUI == ZvezdaState.Walk)
        {
            WalkPetkaToPoint(usedObject, point);
        }


        if (Singleton<UiZvezda>.GetSingleton().stateUI == ZvezdaState.Vich)
        {
            WalkVichToPoint(usedObject, point);
        }
    }

    void WalkPetkaToPoint(GameObject _usedObject, Vector3 _point)
    {
        if (_usedObject.tag == "Ground")
        {
            petka.gameObject.GetComponent<PathFollower>().GoToPoint(_point);
        }

        // A tapped object sends both characters to its walk point. Objects without a
        // PoinOnUsedObject are ignored here.
        if (_usedObject.tag == "Used" && _usedObject.GetComponent<PoinOnUsedObject>() != null)
        {
            petka.gameObject.GetComponent<PathFollower>().GoToPoint(_usedObject.GetComponent<PoinOnUsedObject>().WalkPoint.position);
            vich.gameObject.GetComponent<PathFollower>().GoToPoint(_usedObject.GetComponent<PoinOnUsedObject>().WalkPoint.position);
        }
    }

    void WalkVichToPoint(GameObject _usedObject, Vector3 _point)
    {
        if (_usedObject.tag == "Ground")
        {
            vich.gameObject.GetComponent<PathFollower>().GoToPoint(_point);
        }
    }

    void OnDisable()
    {
        Singleton<CharacterMoveControler>.SetNull();
    }
}
