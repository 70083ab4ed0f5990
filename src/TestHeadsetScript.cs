using UnityEngine;

public class TestHeadsetScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Shows the active OVR controller enum as text, refreshed every frame.
        GetComponent<UnityEngine.UI.Text>().text = OVRInput.GetActiveController().ToString();
    }
}
