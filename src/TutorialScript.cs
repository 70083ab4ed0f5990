/*
 * Runs a follow-along tutorial for one of three songs, each an array of objects whose parents are
 * piano keys. A Start method sets that song's flag and calls PlayNext, which highlights the
 * current object with yellowMat and records its parent as the key to hit. TouchKey calls PlayNext
 * when that key is hit. FinishTutorial restores the materials, unpresses the song's play sign and
 * resets state when the song ends or is stopped.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour
{
    /// <summary>
    /// Position in whichever song is playing, shared by all three songs; -1 means none has begun,
    /// so the first PlayNext moves it to 0. PressPlayScript calls FinishTutorial before any Start
    /// method, so only one song flag is set at a time.
    /// </summary>
    int index = -1;

    public GameObject[] inTheEnd;
    public GameObject inTheEndPlaySign;
    bool inTheEndPlaying;

    public GameObject[] numb;
    public GameObject numbPlaySign;
    bool numbPlaying;

    public GameObject[] myHeart;
    public GameObject myHeartPlaySign;
    bool myHeartPlaying;

    /// <summary>
    /// Parent of the highlighted object, which TouchKey compares with the key that was hit. It is
    /// not cleared on finish, so IsTutorialOn must gate its use.
    /// </summary>
    GameObject nextKey;

    public Material originMat;
    public Material yellowMat;

    bool tutorialOn;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PlayNext()
    {
        if (inTheEndPlaying)
        {
            index++;

            if (index < inTheEnd.Length)
            {
                // At index 0 there is no earlier object to restore.
                if (index != 0)
                {
                    inTheEnd[index - 1].GetComponent<MeshRenderer>().material = originMat;
                }

                inTheEnd[index].GetComponent<MeshRenderer>().material = yellowMat;
                nextKey = inTheEnd[index].transform.parent.gameObject;
            }
            else
            {
                // Hitting the last key pushes index to Length, which ends the song.
                FinishTutorial();
            }
        }
        if (numbPlaying)
        {
            index++;

            if (index < numb.Length)
            {
                if (index != 0)
                {
                    numb[index - 1].GetComponent<MeshRenderer>().material = originMat;
                }

                numb[index].GetComponent<MeshRenderer>().material = yellowMat;
                nextKey = numb[index].transform.parent.gameObject;
            }
            else
            {
                FinishTutorial();
            }
        }
        if (myHeartPlaying)
        {
            index++;

            if (index < myHeart.Length)
            {
                if (index != 0)
                {
                    myHeart[index - 1].GetComponent<MeshRenderer>().material = originMat;
                }

                myHeart[index].GetComponent<MeshRenderer>().material = yellowMat;
                nextKey = myHeart[index].transform.parent.gameObject;
            }
            else
            {
                FinishTutorial();
            }
        }
    }

    public void StartInTheEnd()
    {
        tutorialOn = true;
        inTheEndPlaying = true;
        PlayNext();
    }

    public void StartNumb()
    {
        tutorialOn = true;
        numbPlaying = true;
        PlayNext();
    }

    public void StartMyHeart()
    {
        tutorialOn = true;
        myHeartPlaying = true;
        PlayNext();
    }

    public void FinishTutorial()
    {
        if (inTheEndPlaying)
        {
            if (index != 0)
            {
                inTheEnd[index - 1].GetComponent<MeshRenderer>().material = originMat;
            }
            // Example with 3 objects: after the last key, index is 3, so element 2 is restored and
            // this guard skips element 3. Stopping early at index 1 restores elements 0 and 1.
            if (index < inTheEnd.Length)
            {
                inTheEnd[index].GetComponent<MeshRenderer>().material = originMat;
            }

            inTheEndPlaying = false;
            // Unpressing the sign here keeps PressPlayScript's pressed state in step when a song
            // ends on its own.
            inTheEndPlaySign.GetComponent<PressPlayScript>().UnpressPlaySign();
            tutorialOn = false;
            index = -1;
        }
        if (numbPlaying)
        {
            if (index != 0)
            {
                numb[index - 1].GetComponent<MeshRenderer>().material = originMat;
            }
            if (index < numb.Length)
            {
                numb[index].GetComponent<MeshRenderer>().material = originMat;
            }

            numbPlaying = false;
            numbPlaySign.GetComponent<PressPlayScript>().UnpressPlaySign();
            tutorialOn = false;
            index = -1;
        }
        if (myHeartPlaying)
        {
            if (index != 0)
            {
                myHeart[index - 1].GetComponent<MeshRenderer>().material = originMat;
            }
            if (index < myHeart.Length)
            {
                myHeart[index].GetComponent<MeshRenderer>().material = originMat;
            }

            myHeartPlaying = false;
            myHeartPlaySign.GetComponent<PressPlayScript>().UnpressPlaySign();
            tutorialOn = false;
            index = -1;
        }
    }

    public bool IsTutorialOn()
    {
        return tutorialOn;
    }

    public GameObject NextKey()
    {
        return nextKey;
    }

}
