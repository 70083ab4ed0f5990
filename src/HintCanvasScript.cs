/*
 * Swaps a hint panel and a tutorial panel on each call, with a click sound, and shows the
 * note-label sprites only while the tutorial panel is up. The labels are found by tag once in
 * Start, so ShowNotes fails if called before Start runs and leaves out labels created later.
 */
using UnityEngine;

public class HintCanvasScript : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject hintPanel;
    public GameObject tutorialPanel;
    public AudioSource clickSound;
    GameObject[] notes;
    GameObject[] notesSharp;
    void Start()
    {
        notes = GameObject.FindGameObjectsWithTag("keyText");
        notesSharp = GameObject.FindGameObjectsWithTag("keyText#");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ChangePanel()
    {
        clickSound.Play();
        // Only hintPanel's state is read; tutorialPanel is always set to its opposite.
        if (hintPanel.activeSelf)
        {
            hintPanel.SetActive(false);
            tutorialPanel.SetActive(true);
            ShowNotes(true);
        }
        else
        {
            hintPanel.SetActive(true);
            tutorialPanel.SetActive(false);
            ShowNotes(false);
        }
    }

    public void ShowNotes(bool value)
    {
        for(int i = 0; i < notes.Length; i++)
        {
            notes[i].GetComponent<SpriteRenderer>().enabled = value;
        }
        for(int i = 0; i < notesSharp.Length; i++)
        {
            notesSharp[i].GetComponent<SpriteRenderer>().enabled = value;
        }
    }
}
