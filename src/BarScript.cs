/*
 * Lets the user move and resize the piano by pinching inside this object's trigger collider.
 * OnTriggerEnter and OnTriggerExit record which thumb and index fingers of each hand are inside
 * the trigger. Update turns those flags into a pinch state per hand and then picks a mode each
 * frame. A one-hand pinch parents the piano to that hand, a two-hand pinch detaches it and scales
 * it by how much the hands have closed or spread, and no pinch releases it. The bar material's
 * color shows the current mode.
 */
using UnityEngine;

public class BarScript : MonoBehaviour
{
    public GameObject piano;
    /// <summary>
    /// Both hand objects must carry a HandColliderScript, which supplies the thumb and index
    /// objects compared in the trigger callbacks and in Update.
    /// </summary>
    public GameObject leftHand;
    public GameObject rightHand;

    private bool leftThumbTouched;
    private bool leftIndexTouched;
    private bool rightThumbTouched;
    private bool rightIndexTouched;
    /// <summary>
    /// A pinch turns on once both fingers of a hand are inside the trigger. It stays on, even after
    /// the fingers leave, until thumb and index are more than 0.02 units apart.
    /// </summary>
    private bool rightPinch;
    private bool leftPinch;

    public Material barMat;

    /// <summary>
    /// -1 means no two-hand baseline has been captured. Every branch except the two-hand one resets
    /// it, so each new two-hand grab measures a fresh baseline.
    /// </summary>
    float originalDistance = -1;
    float deltaDistance = -1;

    /// <summary>
    /// Idle, one-hand and two-hand bar colors, in that order.
    /// </summary>
    Color32 bar1Color = new Color32(91, 91, 91, 0);
    Color32 bar2Color = new Color32(160, 160, 160, 0);
    Color32 bar3Color = new Color32(255, 255, 255, 0);

    // Start is called before the first frame update
    void Start()
    {
        barMat.color = bar1Color;
    }

    // Update is called once per frame
    void Update()
    {
        if (rightThumbTouched && rightIndexTouched)
        {
            rightPinch = true;
        }
        if (leftThumbTouched && leftIndexTouched)
        {
            leftPinch = true;
        }

        if (rightPinch)
        {
            if (Vector3.Distance(rightHand.GetComponent<HandColliderScript>().GetThumb().transform.position, rightHand.GetComponent<HandColliderScript>().GetIndex().transform.position) > 0.02f)
            {
                rightPinch = false;
            }
        }

        if (leftPinch)
        {
            if (Vector3.Distance(leftHand.GetComponent<HandColliderScript>().GetThumb().transform.position, leftHand.GetComponent<HandColliderScript>().GetIndex().transform.position) > 0.02f)
            {
                leftPinch = false;
            }
        }

        if (!leftPinch && rightPinch)
        {
            //Rotation
            piano.transform.parent = rightHand.transform;

            originalDistance = -1;
            barMat.color = bar2Color;
        }
        else if (leftPinch && !rightPinch)
        {
            //Rotation
            piano.transform.parent = leftHand.transform;

            originalDistance = -1;
            barMat.color = bar2Color;
        }
        else if (leftPinch && rightPinch)
        {
            barMat.color = bar3Color;

            //Scale
            piano.transform.parent = null;

            if (originalDistance == -1)
            {
                originalDistance = Vector3.Distance(leftHand.transform.position, rightHand.transform.position);
            }

            // The baseline stays fixed during a grab, so while the hands stay away from their
            // starting distance the scale keeps changing every frame. Example: a baseline of 0.4
            // with the hands now 0.3 apart gives (0.4 - 0.3) * 0.0005 = 0.00005.
            deltaDistance = (originalDistance - Vector3.Distance(leftHand.transform.position, rightHand.transform.position)) * 0.0005f;

            // A positive delta means the hands are closer than at the start. The piano shrinks
            // while its x scale is above 0.005 and shifts by -125 and +100 times the delta on x
            // and y; 0.00005 moves it -0.00625 on x and +0.005 on y.
            if (piano.transform.localScale.x > 0.005f && deltaDistance >= 0)
            {
                piano.transform.localScale = new Vector3(piano.transform.localScale.x - deltaDistance, 
                    piano.transform.localScale.y - deltaDistance, 
                    piano.transform.localScale.z - deltaDistance);

                piano.transform.position = new Vector3(piano.transform.position.x - deltaDistance * 125, 
                    piano.transform.position.y + deltaDistance * 100, 
                    piano.transform.position.z);
            }

            // A negative delta means the hands are farther apart. The piano grows while its x
            // scale is below 0.03, and the position offsets flip sign.
            if (piano.transform.localScale.x < 0.03f && deltaDistance < 0)
            {
                piano.transform.localScale = new Vector3(piano.transform.localScale.x - deltaDistance,
                    piano.transform.localScale.y - deltaDistance,
                    piano.transform.localScale.z - deltaDistance);

                piano.transform.position = new Vector3(piano.transform.position.x - deltaDistance * 125,
                    piano.transform.position.y + deltaDistance * 100,
                    piano.transform.position.z);
            }
        }
        else
        {
            piano.transform.parent = null;
            originalDistance = -1;
            barMat.color = bar1Color;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == leftHand.GetComponent<HandColliderScript>().GetThumb())
        {
            leftThumbTouched = true;
        }
        else if (other.gameObject == leftHand.GetComponent<HandColliderScript>().GetIndex())
        {
            leftIndexTouched = true;
        }
        else if (other.gameObject == rightHand.GetComponent<HandColliderScript>().GetThumb())
        {
            rightThumbTouched = true;
        }
        else if (other.gameObject == rightHand.GetComponent<HandColliderScript>().GetIndex())
        {
            rightIndexTouched = true;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject == leftHand.GetComponent<HandColliderScript>().GetThumb())
        {
            leftThumbTouched = false;
        }
        else if (other.gameObject == leftHand.GetComponent<HandColliderScript>().GetIndex())
        {
            leftIndexTouched = false;
        }
        else if (other.gameObject == rightHand.GetComponent<HandColliderScript>().GetThumb())
        {
            rightThumbTouched = false;
        }
        else if (other.gameObject == rightHand.GetComponent<HandColliderScript>().GetIndex())
        {
            rightIndexTouched = false;
        }
    }
}
