/*
 * Moves a character along a NavMesh2D path and sets its depth and optional scale from its height.
 * Start reads reference points from CharacterMoveControler. GoToPoint sets a target, and Update
 * steps towards it. On arrival, petka triggers a location check and the Finish callback fires
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathFollower : MonoBehaviour
{

    List<Vector2> path;
    public float speed;
    /// <summary>
    /// patchCount only mirrors the number of points left, for inspection.
    /// </summary>
    public int patchCount;
    private float topPointPos;
    public float cof;
    private float zCof;
    Vector3 positionObject, finishPosition;

    public System.Action Finish;
    public bool isSacaleObject;
    public float zoomCof, scaleZoomCof;
    Vector3 scaleObject;
    public bool waitEndMove;

    void OnDestroy()
    {
        path = null;
        Finish = null;
        Resources.UnloadUnusedAssets();
    }

    void Start()
    {
        topPointPos = Singleton<CharacterMoveControler>.GetSingleton().topPosition.localPosition.y;
        // cof is one hundredth of the height between the top and bottom reference points.
        cof = (Singleton<CharacterMoveControler>.GetSingleton().topPosition.transform.localPosition.y - Singleton<CharacterMoveControler>.GetSingleton().botPosition.transform.localPosition.y)/100;
        zCof = Singleton<CharacterMoveControler>.GetSingleton().cofZ;
        zoomCof = (Singleton<CharacterMoveControler>.GetSingleton().zoomTop.transform.localPosition.y - Singleton<CharacterMoveControler>.GetSingleton().zoomBot.transform.localPosition.y) / 100;
    }

    void Update()
    {
        if (path != null && path.Count != 0)
        {
            patchCount = path.Count;
            // The step is scaled by localScale.x, so characters shrunk by distance also walk
            // slower.
            transform.position = Vector2.MoveTowards(transform.position, path[0], speed * Time.deltaTime*gameObject.transform.localScale.x);
            if (Vector2.Distance(transform.position, path[0]) < 0.01f)
            {
                transform.position = path[0];
                path.RemoveAt(0);
                // Arrival is tested only on x and y, against the point given to GoToPoint.
                if (finishPosition.x == transform.position.x)
                {
                    if(finishPosition.y == transform.position.y)
                    {
                        if(gameObject == Singleton<CharacterMoveControler>.GetSingleton().petka.gameObject)
                        {
                            // The location check runs before Finish, and only for petka.
                            Singleton<CheangeLocation>.GetSingleton().ChangeLocation(finishPosition);
                        }

                        if(Finish != null)
                        {
                            Finish();
                            Finish = null;
                        }
                    }
                }
            }
        }
        positionObject = transform.localPosition;
        // Depth grows more negative lower on screen. Example: with top 5 and bottom -5, cof is
        // 0.1, so at y 0 with zCof 0.01, z becomes -0.5.
        positionObject.z = ((topPointPos-positionObject.y)/ cof) * zCof * -1;
        transform.localPosition = positionObject;

        if (isSacaleObject)
        {
            // Example: with zoomTop 5 and zoomBot -5, zoomCof is 0.1, so y 0 gives scale 0.5 and y
            // -5 gives 1. The value is capped at 1 and has no lower limit.
            scaleZoomCof = ((Singleton<CharacterMoveControler>.GetSingleton().zoomTop.transform.localPosition.y - transform.localPosition.y) / zoomCof) / 100;
            scaleZoomCof = scaleZoomCof > 1 ? 1 : scaleZoomCof;
            scaleObject.x = scaleZoomCof;
            scaleObject.y = scaleZoomCof;
            gameObject.transform.localScale = scaleObject;
        }

    }

    public void GoToPoint(Vector3 temp)
    {
        // While waitEndMove is set, new targets are ignored and the current path continues.
        if(!waitEndMove)
        {
            finishPosition = temp;
            path = NavMesh2D.GetSmoothedPath(transform.position, temp);
        }
    }

    public void StopFollow()
    {
        // StopFollow replaces the path with one from the current position to itself and leaves
        // finishPosition unchanged.
        path = NavMesh2D.GetSmoothedPath(transform.position, transform.position);
    }
}
