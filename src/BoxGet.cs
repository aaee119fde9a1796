using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the discs that stand over this peg, bottom first, in list. The other slots are null.
/// </summary>
public class BoxGet : MonoBehaviour
{
    // LockTime.Show reads 10 slots.
    public Transform[] list = new Transform[10];

    void Update()
    {
        List<Transform> discs = new List<Transform>();
        foreach (TagMove disk in FindObjectsOfType<TagMove>())
        {
            Vector3 p = disk.transform.position;
            if (Mathf.Abs(p.x - transform.position.x) < 1 && Mathf.Abs(p.z - transform.position.z) < 1)
                discs.Add(disk.transform);
        }
        discs.Sort((a, b) => a.position.y.CompareTo(b.position.y));

        for (int i = 0; i < list.Length; i++)
            list[i] = i < discs.Count ? discs[i] : null;
    }
}
