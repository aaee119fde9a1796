/*
 * Turns mouse clicks on pegs into disk moves and turns horizontal drags into camera rotation.
 * Selection takes two clicks. The first click on a peg lifts its top disk through Tag_02.Up and
 * remembers that peg in lastname. A second click on the same peg drops the disk back with Reback.
 * A click on another peg that still has room calls Tag_02.NextTag, which updates both pegs' lists.
 * Clicks count only while the static Canmove is true, which Start clears, and while GM02.isWin is
 * false. CamRot runs every frame either way.
 */
using UnityEngine;

public class TagMove02 : MonoBehaviour
{
    RaycastHit hit;

    public bool isTouchDown;

    public Transform lastname;

    GetBox01 box;

    GetBox01 lastBox;
    GameManager_02 GM02;

    /// <summary>
    /// This flag is static, so every instance shares it. Start resets it to false.
    /// </summary>
    public static bool Canmove;

    /// <summary>
    /// The parent of the main camera is rotated, so the camera swings around that pivot rather than
    /// turning in place.
    /// </summary>
    Transform Cam;

    Vector3 TouchMove;
    Vector3 TouchDown;

    float SmoothRot;
    float SmoothRot1;

    // Use this for initialization
    void Start()
    {
        Cam = Camera.main.transform.parent;
        Canmove = false;
        GM02 = GetComponent<GameManager_02>();
        isTouchDown = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (Canmove)
        {


            //鼠标左键按下检测盒子移动按钮
            if (Input.GetMouseButtonDown(0) && !GM02.isWin)
            {
                // Only colliders on the "Base" layer within 1000 units are hit.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000f, LayerMask.GetMask("Base")))
                {
                    // Only the child named "box2" counts as a click on a peg. Its parent carries
                    // the GetBox01 list.
                    if (hit.transform.name == "box2")
                    {

                        print(hit.transform.name);


                        print(hit.transform.parent.name);

                        box = hit.transform.parent.GetComponent<GetBox01>();

                        // lastBox is looked up again on every click from the remembered peg.
                        if (lastname != null)
                        {
                            lastBox = lastname.GetComponent<GetBox01>();
                        }


                        if (box != null)
                        {

                            if (!isTouchDown)
                            {
                                // A click on an empty peg (NowNumber 0) is ignored and does not
                                // add to the move count.
                                if (box.NowNumber != 0)
                                {

                                    // The move count rises before checking that the top item has a
                                    // Tag_02.
                                    GM02.movetag++;
                                    GM02.showMovetag();

                                    //刚触摸时候
                                    if (box.Nowlist[box.NowNumber - 1].GetComponent<Tag_02>() != null)
                                    {
                                        lastname = hit.transform.parent;

                                        print("抬起");
                                        Tag_02 disk = box.Nowlist[box.NowNumber - 1].GetComponent<Tag_02>();

                                        if (disk != null)
                                        {
                                            disk.Up();
                                        }

                                        isTouchDown = true;
                                    }




                                }


                            }
                            else
                            {
                                //触摸点是原来的Box
                                if (hit.transform.parent.name == lastname.name)
                                {


                                    print("重复抬起同一个");
                                    isTouchDown = false;

                                    if (lastBox != null)
                                    {
                                        Tag_02 disk = lastBox.Nowlist[lastBox.NowNumber - 1].GetComponent<Tag_02>();

                                        if (disk != null)
                                        {
                                            disk.Reback();
                                        }
                                    }

                                    lastname = null;

                                }

                                else
                                {
                                    print(box.NowNumber + "//" + GameManager_02.Layer);
                                    // Layer acts as the peg's capacity. For example, with Layer 5
                                    // a peg that holds 5 disks refuses the drop.
                                    if (box.NowNumber < GameManager_02.Layer)
                                    {

                                        print("发送指令可以移动");


                                        if (lastBox != null)
                                        {
                                            Tag_02 disk = lastBox.Nowlist[lastBox.NowNumber - 1].GetComponent<Tag_02>();

                                            if (disk != null)
                                            {
                                                // Child index 2 of the target peg is the drop point,
                                                // so each peg needs at least three children.
                                                Vector3 target = hit.transform.parent.GetChild(2).position;

                                                // The clicked "box2" transform is passed along, and
                                                // NextTag takes its parent as the new peg.
                                                disk.NextTag(target, hit.transform);
                                                // The selection is cleared only when the lifted disk
                                                // was found. Otherwise it stays selected.
                                                isTouchDown = false;
                                                lastname = null;
                                            }
                                        }


                                    }
                                    else
                                    {
                                        print("位置已经满了");
                                    }





                                }




                            }

                        }

                    }
                }
            }
        }


        // Runs outside the Canmove check, so the camera can turn even while moves are blocked.
        CamRot();
    }


    /// <summary>
    /// Rotation is driven by the horizontal mouse movement in each frame, clamped to ±200. For
    /// example, a 50-pixel drag sets a target of 5, and SmoothRot1 moves 10% of the way there each
    /// frame (0, then 0.5, then 0.95). Releasing the button sets the target to 0, so the turn eases
    /// out.
    /// </summary>
    void CamRot()
    {
        if (Input.GetMouseButtonDown(0))
        {
            TouchDown = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            TouchMove = Input.mousePosition;

            SmoothRot = TouchMove.x - TouchDown.x;

            // Moving the reference point forward makes each delta cover one frame, not the whole
            // drag.
            TouchDown = TouchMove;

            if (SmoothRot > 200)
            {
                SmoothRot = 200;
            }
            if (SmoothRot < -200)
            {
                SmoothRot = -200;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            SmoothRot = 0;
        }


        // The easing happens per frame, not per second, so the turn speed depends on frame rate.
        SmoothRot1 = Mathf.Lerp(SmoothRot1, SmoothRot * 0.1f, 0.1f);
        Cam.transform.Rotate(0, SmoothRot1, 0);



    }
}
