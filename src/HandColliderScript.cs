using UnityEngine;

/// <summary>
/// Sits on each hand. Its thumb and index tips become finger colliders that play keys and press
/// the signs, arrows and panels, and BarScript asks for them to tell a pinch.
/// </summary>
public class HandColliderScript : MonoBehaviour
{
    public GameObject thumb;
    public GameObject index;

    // Start is called before the first frame update
    void Start()
    {
        MakeFinger(thumb);
        MakeFinger(index);
    }

    void MakeFinger(GameObject tip)
    {
        tip.tag = "finger";
        tip.AddComponent<SphereCollider>().isTrigger = true;
        tip.AddComponent<TouchKey>();
    }

    public GameObject GetThumb()
    {
        return thumb;
    }

    public GameObject GetIndex()
    {
        return index;
    }
}
