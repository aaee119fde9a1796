/*
 * Holds two Font references set in the Inspector and has no behaviour.
 */
using UnityEngine;

public class TTF0 : MonoBehaviour
{

    public Font AA;
    public Font BB;

}
