using UnityEngine;

/// <summary>
/// A small stone placed on the ring.
/// </summary>
public class SmallStoneScript : MonoBehaviour
{
    public int index;
}
