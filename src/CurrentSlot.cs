using UnityEngine;

/// <summary>
/// On each bag slot and gear slot: the slot's index in the bag and the item object held there.
/// </summary>
public class CurrentSlot : MonoBehaviour
{
    public int ItemNum;
    public GameObject ObjLink;
}
