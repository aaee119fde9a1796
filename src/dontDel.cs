using UnityEngine;

/// <summary>
/// Keeps its object across scene loads and holds the list that the server sent.
/// </summary>
public class dontDel : MonoBehaviour
{
    public string Getlist;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
