/*
 * Shows or hides a hint canvas through two panels that share this script and differ only by
 * GameObject name. A touch by a finger-tagged collider on one panel hides that panel, shows the
 * other and hides or shows the canvas to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloseHintScript : MonoBehaviour
{
    public GameObject hintCanvas;
    public AudioSource clickSound;
    public GameObject clickToClose;
    public GameObject clickToMenu;

    bool readyToPress = true;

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
            if (gameObject.name == "ClickToClosePanel")
            {
                clickSound.Play();

                hintCanvas.SetActive(false);
                clickToClose.SetActive(false);
                clickToMenu.SetActive(true);

                // The newly shown panel ignores touches for 0.5 s, so the finger that just pressed
                // here does not press it straight back.
                clickToMenu.GetComponent<CloseHintScript>().WaitABit();
            }
            if (gameObject.name == "ClickToMenuPanel")
            {
                clickSound.Play();

                hintCanvas.SetActive(true);
                clickToClose.SetActive(true);
                clickToMenu.SetActive(false);

                clickToClose.GetComponent<CloseHintScript>().WaitABit();
            }
        }
    }

    public void WaitABit()
    {
        StartCoroutine(WaitABitcoroutine());
    }

    IEnumerator WaitABitcoroutine()
    {
        readyToPress = false;
        yield return new WaitForSeconds(0.5f);
        readyToPress = true;
    }
}
