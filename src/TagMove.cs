/*
 * Moves a disk smoothly to a target and then hands it back to physics. CanMoveA sets ismoving.
 * Each Update then moves Base toward New through Rigidbody.MovePosition until the disk is within
 * 0.05 units. At that point it freezes rotation and horizontal position, turns physics back on and
 * pushes the disk downward. ChangeA swaps in BaseMat and starts a pulsing tint; ChangeB puts back
 * the material captured in Start.
 */
using UnityEngine;

public class TagMove : MonoBehaviour
{
    public Vector3 Base;
    public Vector3 New;
    public bool ismoving;
    private Rigidbody Body;

    public Material BaseMat;
    public Material Mat;
    public Material MatA;

    public float pinp;
    public bool CanMove;

    private Renderer Merender;
    private bool isTouch = false;

    void Start()
    {
        CanMove = false;
        isTouch = false;
        Body = GetComponent<Rigidbody>();
        ismoving = false;
        Base = transform.position;
        Merender = GetComponent<Renderer>();
        Mat = Merender.material;
    }

    public void ChangeA()
    {
        transform.GetComponent<Renderer>().material = BaseMat;
        isTouch = true;
    }
    public void ChangeB()
    {
        transform.GetComponent<Renderer>().material = Mat;
    }

    // Update is called once per frame
    void Update()
    {
        if (isTouch)
        {
            // The alpha cycles 0 to 1 and back every 0.4 seconds.
            pinp = Mathf.PingPong(Time.time * 5, 1);
            transform.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.1f, 0.4f, 1f, pinp));
        }

        if (ismoving)
        {
            ChangeB();

            // Moves a quarter of the remaining gap each frame, so a gap of 4 becomes 3, then 2.25.
            Base = Vector3.Lerp(Base, New, 0.25f);
            Body.MovePosition(Base);
            if (Vector3.Distance(transform.position, New) < 0.05f)
            {
                Body.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
                ismoving = false;
                Body.isKinematic = false;
                transform.GetComponent<MeshCollider>().isTrigger = false;
                if (Body != null)
                {
                    Body.velocity = new Vector3(0, -5, 0);
                }
            }
        }
    }

    public void CanMoveA()
    {
        ismoving = true;
        // Clears Gamemanager.istouchTag 0.3 seconds after the move starts.
        Invoke("isnull", 0.3f);
    }

    void isnull()
    {
        Gamemanager.istouchTag = null;
    }

}
