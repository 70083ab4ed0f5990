using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowLeftScript : MonoBehaviour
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
        if (other.gameObject.tag == "finger" && readyToPress)
        {
            hintCanvas.GetComponent<HintCanvasScript>().ChangePanel();
            StartCoroutine(WaitABit());
        }

    }
    bool readyToPress = true;
    /// <summary>
    /// Each arrow keeps its own flag, so this half-second lockout blocks repeat touches of this
    /// arrow only, not the other one.
    /// </summary>
    private IEnumerator WaitABit()
    {
        readyToPress = false;
        yield return new WaitForSeconds(.5f);
        readyToPress = true;
    }
}
