/*
 * Moves a disk that hovers while selected and then lands by physics. Up turns the rigidbody
 * kinematic and sets the hover point one unit below the peg's child 2. Update then eases the disk
 * 35% of the way there each frame while isMove is true. NextTag changes the target and moves this
 * disk from the top of the old peg's list to the top of the new one. Distest waits until the disk
 * is within 0.25 of the target before physics takes over again. Reback releases the disk at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tag_02 : MonoBehaviour
{
    public int Number;
    public string Target;

    public Transform parent0;
    Rigidbody Body;
    public bool isMove;
    Vector3 BasePos;
    GameManager_02 GM02;

    Material BaseMat;
    Renderer MeRender;
    // Use this for initialization
    void Start()
    {
        MeRender = transform.GetComponent<Renderer>();
        BaseMat = MeRender.material;
        GM02 = Camera.main.GetComponent<GameManager_02>();
        isMove = false;

        Body = GetComponent<Rigidbody>();
    }



    public void Up()
    {
        MeRender.material = BaseMat;
        Body.isKinematic = true;
        BasePos = parent0.GetChild(2).position + (-Vector3.up);
        isMove = true;
    }
    public void NextTag(Vector3 position, Transform box)
    {
        MeRender.material = BaseMat;
        BasePos = position;

        // NextTag leaves isMove set from Up, so Update carries the disk toward the new target
        // until Distest clears it.
        StartCoroutine(Distest());


        GetBox01 oldBox = parent0.GetComponent<GetBox01>();
        // This disk must be the old peg's top entry, because that slot is the one cleared.
        oldBox.Nowlist[oldBox.NowNumber - 1] = null;
        oldBox.NowNumber--;



        parent0 = box.parent; // the new peg
        GetBox01 newBox = box.parent.GetComponent<GetBox01>();
        newBox.NowNumber++;
        newBox.Nowlist[newBox.NowNumber - 1] = transform;


    }

    public void Reback()
    {
        MeRender.material = BaseMat;
        Body.isKinematic = false;
        Body.velocity = new Vector3(0, -10, 0);
        BasePos = parent0.GetChild(2).position;
        isMove = false;

    }

    IEnumerator Distest()
    {
        float dis;
        do
        {
            dis = Vector3.Distance(this.transform.position, BasePos);
            yield return new WaitForEndOfFrame();

        } while (dis >= 0.25f);

        MeRender.material = BaseMat;
        isMove = false;
        Body.isKinematic = false;
        Body.velocity = new Vector3(0, -5, 0);
    }

    // Update is called once per frame
    void Update()
    {

        if (isMove)
        {
            // 35% of the remaining gap is covered each frame. For example, a gap of 1 shrinks to
            // 0.65, then to about 0.42.
            this.transform.position = Vector3.Lerp(this.transform.position, BasePos, 0.35f);
        }
   



    }





}
