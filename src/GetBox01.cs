using UnityEngine;

/// <summary>
/// A colour peg: its discs, bottom first, and how many there are.
/// </summary>
public class GetBox01 : MonoBehaviour
{
    public Transform[] Nowlist;
    public int NowNumber;
}
