/*
 * Handles the play sign for one song, chosen by the name of the sign's parent object. A touch by a
 * finger-tagged collider plays the piano's AudioSource and stops whatever TutorialScript tutorial
 * is running. If the sign was not pressed, it then starts this song's tutorial and turns yellow;
 * otherwise it stays stopped and turns white. TutorialScript calls UnpressPlaySign when a tutorial
 * ends, which keeps the sign in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PressPlayScript : MonoBehaviour
{
    public GameObject piano;

    bool readyToPress = true;
    bool pressed;

    Color32 originColor = new Color32(255, 255, 255, 255);
    Color32 yellowColor = new Color32(255, 255, 0, 255);

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "finger" && readyToPress)
        {
            // Further presses are ignored until WaitABit sets this back to true 0.5 s later.
            readyToPress = false;

            piano.GetComponent<AudioSource>().Play();

            if (transform.parent.gameObject.name == "LinkinPark - InTheEnd")
            {
                if (!pressed)
                {
                    // FinishTutorial runs first so that any other song's tutorial and its sign are
                    // reset. It also sets index back to -1, which the Start call needs in order to
                    // highlight the first key.
                    piano.GetComponent<TutorialScript>().FinishTutorial();

                    GetComponent<Image>().color = yellowColor;
                    piano.GetComponent<TutorialScript>().StartInTheEnd();
                    pressed = true;
                }
                else
                {
                    piano.GetComponent<TutorialScript>().FinishTutorial();

                    GetComponent<Image>().color = originColor;
                    pressed = false;
                }
            }
            if (transform.parent.gameObject.name == "LinkinPark - Numb")
            {
                if (!pressed)
                {
                    piano.GetComponent<TutorialScript>().FinishTutorial();

                    GetComponent<Image>().color = yellowColor;
                    piano.GetComponent<TutorialScript>().StartNumb();
                    pressed = true;
                }
                else
                {
                    piano.GetComponent<TutorialScript>().FinishTutorial();

                    GetComponent<Image>().color = originColor;
                    pressed = false;
                }
            }
            if (transform.parent.gameObject.name == "Celine Dion - My Heart Will Go On")
            {
                if (!pressed)
                {
                    piano.GetComponent<TutorialScript>().FinishTutorial();

                    GetComponent<Image>().color = yellowColor;
                    piano.GetComponent<TutorialScript>().StartMyHeart();
                    pressed = true;
                }
                else
                {
                    piano.GetComponent<TutorialScript>().FinishTutorial();

                    GetComponent<Image>().color = originColor;
                    pressed = false;
                }
            }

            StartCoroutine(WaitABit());
        }
    }

    IEnumerator WaitABit()
    {
        yield return new WaitForSeconds(0.5f);

        readyToPress = true;
    }

    /// <summary>
    /// A coroutine stops when its object is disabled, which can leave readyToPress false.
    /// Restarting it here makes the sign pressable again 0.5 s after it is re-enabled.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(WaitABit());
    }

    public void UnpressPlaySign()
    {
        GetComponent<Image>().color = originColor;
        pressed = false;
    }
}
