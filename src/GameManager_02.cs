using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a colour level: shows the moves and sets isWin once every disc stands on the peg that its
/// Target names.
/// </summary>
public class GameManager_02 : MonoBehaviour
{
    public int movetag;
    public Text Movetext;
    public bool isWin;

    // How many discs a peg holds.
    public static int Layer = 2;

    public void showMovetag()
    {
        Movetext.text = movetag.ToString();
    }

    void Update()
    {
        // TagMove02.Start clears Canmove, so it is set here, once the level has started.
        TagMove02.Canmove = true;

        foreach (Tag_02 disk in FindObjectsOfType<Tag_02>())
        {
            if (disk.isMove || disk.parent0.name != disk.Target)
                return;
        }
        isWin = true;
    }
}
