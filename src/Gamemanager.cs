using UnityEngine;

/// <summary>
/// Runs a classic level: counts the moves and the seconds played, and moves the selected disc
/// between the pegs. A disc's name is its size, "1" the smallest.
/// </summary>
public class Gamemanager : MonoBehaviour
{
    public int touchTag;
    public int Timetag;
    public bool istimeloop;
    public static Transform istouchTag;

    RaycastHit hit;
    float second;

    void Start()
    {
        // The selection is static, so a level starts with none left from the last one.
        istouchTag = null;
        istimeloop = true;
    }

    void Update()
    {
        if (istimeloop)
        {
            second += Time.deltaTime;
            if (second >= 1)
            {
                second -= 1;
                Timetag++;
            }
        }

        if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000f, LayerMask.GetMask("Base")))
        {
            BoxGet box = hit.transform.GetComponent<BoxGet>();
            if (box == null)
                return;

            int count = 0;
            while (count < box.list.Length && box.list[count] != null)
                count++;
            Transform top = count > 0 ? box.list[count - 1] : null;

            if (istouchTag == null)
            {
                // Selects the top disc of this peg.
                if (top != null)
                {
                    istouchTag = top;
                    top.GetComponent<TagMove>().ChangeA();
                }
            }
            else if (top == istouchTag)
            {
                // The selected disc's own peg: puts it back.
                istouchTag.GetComponent<TagMove>().ChangeB();
                istouchTag = null;
            }
            else if (top == null || int.Parse(top.name) > int.Parse(istouchTag.name))
            {
                TagMove disk = istouchTag.GetComponent<TagMove>();
                disk.New = hit.transform.position + Vector3.up * (8 + count);
                disk.CanMoveA();
                touchTag++;
            }
        }
    }
}
