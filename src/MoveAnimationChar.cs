/*
 * Picks one of eight walk animations from the direction the object moved since the previous frame,
 * or shows the still sprite. Update recomputes the angle, maps it to an index and plays the clip
 * named by that index. Work starts only after two fixed steps, and lasVect must be reset with
 * DefPos after any teleport.
 */
using UnityEngine;
using System.Collections;

public class MoveAnimationChar : MonoBehaviour {
    public int index;
    public float angleMove;
    public GameObject hideMainSprite;
    public GameObject animWalkSprite;
    private Vector3 newVect,lasVect,temp;

    int tIndex;
    public bool isNotWorck;

    void Awake()
    {
        isNotWorck = true;
        // isNotWorck blocks Update until StartWalk has waited two fixed steps.
        StartCoroutine(StartWalk());
    }

    void Start()
    {
        RefreshAngel();
    }

    void OnEnable()
    {
        // Resetting the last position on enable keeps the jump since the object was disabled from
        // being read as movement.
        lasVect = gameObject.transform.position; 
    }

    void Update()
    {
        if (!isNotWorck)
        {
            RefreshAngel();
            index = GetIndex;
            PlayAnim();
        }
    }

    void RefreshAngel()
    {
        newVect = gameObject.transform.position;
        // The vector runs from the new position back to the old one. Its angle from up is signed
        // by x and wrapped into 0 to 360. Example: a step of +1 in x gives (-1,0), angle 90, sign
        // -1, so -90 becomes 270.
        temp = lasVect - newVect;
        Vector2 heroVect = temp;
        float tempAngle = Vector2.Angle(Vector2.up, heroVect);
        angleMove = tempAngle * (temp.x > 0 ? 1 : -1);
        angleMove = angleMove < 0 ? angleMove + 360 : angleMove;
        lasVect = newVect;
    }

    int GetIndex
    {
        get
        {
            // All bounds are strict, so an angle of exactly 15, 75, 105 and so on leaves tIndex at
            // its previous value.
            if (angleMove < 165 && angleMove > 105)//Up
            {
                tIndex = 1;
            }
            if (angleMove < 195 && angleMove > 165)//UpR
            {
                tIndex = 2;
            }
            if (angleMove < 255 && angleMove > 195)//Right
            {
                tIndex = 3;
            }
            if (angleMove < 285 && angleMove > 255)//DownR
            {
                tIndex = 4;
            }
            if (angleMove < 345 && angleMove > 285)//Down
            {
                tIndex = 5;
            }
            if (angleMove < 360 && angleMove > 345 || angleMove < 15 && angleMove > 0) // DownL
            {
                tIndex = 6;
            }
            if (angleMove < 75 && angleMove > 15)//Left
            {
                tIndex = 7;
            }
            if (angleMove < 105 && angleMove > 75)//upR
            {
                tIndex = 8;
            }
            // Exactly 270 overrides the Right band and selects 0, the still sprite.
            if(angleMove == 270)
            {
                tIndex = 0;
            }
            return tIndex;
        }
    }

    void PlayAnim()
    {
        PackedSprite tempPackSprite = animWalkSprite.GetComponent<PackedSprite>();
        if (index != 0)
        {
            hideMainSprite.SetActive(false);
            animWalkSprite.SetActive(true);
            if (tempPackSprite.IsAnimating())
            {
                // The clip name is compared so a running clip is not restarted every frame.
                if (tempPackSprite.GetCurAnim().name != index.ToString())
                {
                    tempPackSprite.PlayAnim(index.ToString());
                }
            }
            else
            {
                tempPackSprite.PlayAnim(index.ToString());
            }
        }
        else
        {
            hideMainSprite.SetActive(true);
            animWalkSprite.SetActive(false);
        }
     
    }

    /// <summary>
    /// DefPos rebases the last position so the next frame measures no movement.
    /// </summary>
    public void DefPos()
    {
        lasVect = gameObject.transform.position;
    }

    public void HideAnim()
    {
        hideMainSprite.SetActive(true);
        animWalkSprite.SetActive(false);
    }

    IEnumerator StartWalk()
    {
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        isNotWorck = false;
    }
}
