using UnityEngine;

/// <summary>
/// Spins the object slowly around its local Z axis.
/// </summary>
public class Rot : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The angle is per frame, not scaled by time, so the speed depends on the frame rate.
        this.transform.Rotate(0, 0, -0.1f);
    }
  
}
