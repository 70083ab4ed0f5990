/*
 * Presses piano keys using the collider this is attached to. Entering a key-tagged collider pushes
 * the key's first child to local z -1 and plays the key's sound; leaving puts the child back at 0.
 */
using UnityEngine;

public class TouchKey : MonoBehaviour
{
    GameObject piano;

    // Start is called before the first frame update
    void Start()
    {
        piano = GameObject.Find("Piano");
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "key")
        {
            col.transform.GetChild(0).localPosition = new Vector3(0, 0, -1);
            col.GetComponent<AudioSource>().Play();

            // During a tutorial, hitting the key TutorialScript expects moves the highlight to the
            // next one; any other key only sounds.
            if (piano.GetComponent<TutorialScript>().IsTutorialOn() && col.gameObject == piano.GetComponent<TutorialScript>().NextKey())
            {
                piano.GetComponent<TutorialScript>().PlayNext();
            }
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "key")
        {
            col.transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
        }
    }
}
