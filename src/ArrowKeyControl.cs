/*
 * Turns the object in 5-degree steps about its z axis while the left or right arrow key is held,
 * and finishes each turn at the next quarter turn even if the key is let go. Start seeds the
 * running angle from the current rotation, can pick a random sprite from a Resources folder, and
 * spawns a Brick as a child. Update reads the keys, moves myRot.z, writes it to the transform and
 * compares it with the stop that follows startAngle. The first clockwise quarter turn from 0 also
 * queues the brick for destruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowKeyControl : MonoBehaviour
{
    /// <summary>
    /// Set by an arrow key and cleared only when a stop is reached, so a turn that has begun keeps
    /// going after the key is released; holding the key past a stop starts the next turn on the
    /// following frame.
    /// </summary>
    private bool beganSpinning;
    /// <summary>
    /// Only its sign is read: positive turns counterclockwise with the left key, otherwise
    /// clockwise; the step is 5 degrees either way.
    /// </summary>
    private float direction;
    /// <summary>
    /// Last resting angle, a multiple of 90; it picks which exact z value ends the current turn.
    /// </summary>
    private float startAngle;

    /// <summary>
    /// Running Euler angles kept here rather than read back from the transform, so z can go
    /// negative and the exact comparisons with multiples of 90 still match.
    /// </summary>
    private Vector3 myRot;
    private Transform myTrans;

    public Sprite[] sprites;
    /// <summary>
    /// When not empty, names a Resources folder whose sprites replace the sprites array in Start.
    /// </summary>
    public string resourceName;

    public GameObject brick; 

    // Use this for initialization
    void Start () 
	{
        beganSpinning = false;
        startAngle = 0;

        myTrans = transform;
        // Seeds the running angle and the last stop from the starting rotation; the stops assume it
        // begins at a quarter turn, otherwise no exact stop is ever hit.
        myRot = myTrans.rotation.eulerAngles;
        startAngle = myRot.z;

        // If you need to assign sprite via script
        if (resourceName != string.Empty)
        {
            sprites = Resources.LoadAll<Sprite>(resourceName);
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length
            // - 1.
            this.GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
        }

        // --------- Brick --------
        // Instantiate
        brick = Object.Instantiate(Resources.Load("Brick"), new Vector3(this.transform.localPosition.x - 0.5f, this.transform.localPosition.y + 0.5f, 0), Quaternion.identity) as GameObject;
        // The brick was placed half a unit left of this object, so the two logged x values differ
        // by 0.5.
        print("Brick = " + brick.transform.localPosition.x);
        print("This = " + this.transform.localPosition.x);
        // Set a parent
        brick.transform.parent = this.transform;
    }

    /// <summary>
    /// Waits 2.7 seconds and then ends with no further action.
    /// </summary>
    IEnumerator OnDelayClusterFall()
    {
        float delayToFall = 2.7f;

        yield return new WaitForSeconds(delayToFall); 
    }
    
	// Update is called once per frame
	void Update () 
	{

        // A mouse press is only logged and does not affect the rotation.
        if ( Input.GetMouseButtonDown(0) )
        {
            print("Mouse button down!");
        }
        
        // Works for only when a key is pressed and not when a key is raised
        if ( Input.GetKey("right") )
        {
            beganSpinning = true;
            // The right key is checked first, so it wins when both keys are held.
            direction = -5;
        }
        else if ( Input.GetKey("left") )
        {
            beganSpinning = true;
            direction = 5;
        }

       // If a key is pressed then it is true that...
       if (beganSpinning)
       {
            Quaternion a = transform.localRotation;
            Vector3 myVector3 = this.gameObject.transform.eulerAngles;


            if (direction > 0)
            {
                // Example: from startAngle 0 the z value goes 5, 10 and so on, and reaches 90 on
                // the 18th frame, where the turn stops.
                myRot.z += 5;
                myTrans.rotation = Quaternion.Euler(myRot);

                if (startAngle == 0)
                {
                    if (myRot.z == 90)
                    {
                        beganSpinning = false;
                        startAngle = 90;
                    }
                }
                else if (startAngle == 90)
                {
                    if (myRot.z == 180)
                    {
                        beganSpinning = false;
                        startAngle = 180;
                    }
                }
                else if (startAngle == 180)
                {
                    if (myRot.z == 270)
                    {
                        beganSpinning = false;
                        startAngle = 270;
                    }
                }
                else if (startAngle == 270)
                {
                    // Wrapping to 0 after a full turn keeps myRot.z between -360 and 360 however
                    // many turns are made.
                    if (myRot.z == 360)
                    {
                        beganSpinning = false;
                        startAngle = 0;
                        myRot.z = 0;
                    }
                }
                else if (startAngle == -90)
                {
                    if (myRot.z == 0)
                    {
                        beganSpinning = false;
                        startAngle = 0;
                    }
                }
                else if (startAngle == -180)
                {
                    if (myRot.z == -90)
                    {
                        beganSpinning = false;
                        startAngle = -90;
                    }
                }
                else if (startAngle == -270)
                {
                    if (myRot.z == -180)
                    {
                        beganSpinning = false;
                        startAngle = -180;
                    }
                }
                else if (startAngle == -360)
                {
                    if (myRot.z == -270)
                    {
                        beganSpinning = false;
                        startAngle = -270;
                    }
                }
            }
            else
            {
                // Clockwise step; from 0, eighteen frames bring z to -90.
                myRot.z -= 5;
                myTrans.rotation = Quaternion.Euler(myRot);

                if (startAngle == 0)
                {
                    if (myRot.z == -90)
                    {
                        // Only this stop, the first clockwise quarter turn from 0, starts the
                        // coroutine and asks Unity to destroy the brick 5 seconds later;
                        // StartCoroutine returns at once, so Destroy is queued in the same frame.
                        beganSpinning = false;
                        startAngle = -90;

                        // Wait until the brick falls down.
                        StartCoroutine(OnDelayClusterFall());

                        // Destroy the brick of ArrowKey
                        Destroy(brick, 5);

                    }
                }
                else if (startAngle == -90)
                {
                    if (myRot.z == -180)
                    {
                        beganSpinning = false;
                        startAngle = -180;
                    }
                }
                else if (startAngle == -180)
                {
                    if (myRot.z == -270)
                    {
                        beganSpinning = false;
                        startAngle = -270;
                    }
                }
                else if (startAngle == -270)
                {
                    if (myRot.z == -360)
                    {
                        // Same wrap as on the counterclockwise side, back to 0.
                        beganSpinning = false;
                        startAngle = 0;
                        myRot.z = 0;
                    }
                }
                else if (startAngle == 90)
                {
                    if (myRot.z == 0)
                    {
                        beganSpinning = false;
                        startAngle = 0;
                    }
                }
                else if (startAngle == 180)
                {
                    if (myRot.z == 90)
                    {
                        beganSpinning = false;
                        startAngle = 90;
                    }
                }
                else if (startAngle == 270)
                {
                    if (myRot.z == 180)
                    {
                        beganSpinning = false;
                        startAngle = 180;
                    }
                }
                else if (startAngle == 360)
                {
                    if (myRot.z == 270)
                    {
                        beganSpinning = false;
                        startAngle = 270;
                    }
                }
            }

        }
    }
}
