using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowRightScript : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject hintCanvas;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag =="finger" && readyToPress)
        {
            // This is the same toggle as the left arrow, so either arrow flips between the panels.
            // Touches within 0.5 s are ignored.
            hintCanvas.GetComponent<HintCanvasScript>().ChangePanel();
            StartCoroutine(WaitABit());
        }

    }
    bool readyToPress = true;
    private IEnumerator WaitABit()
    {
        readyToPress = false;
        yield return new WaitForSeconds(.5f);
        readyToPress = true;
    }
}
