using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tag_02 : MonoBehaviour
{
    public int Number;
    public string Target;

    public Transform parent0;
    Rigidbody RG01;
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

        RG01 = GetComponent<Rigidbody>();
    }



    public void Up()
    {
        MeRender.material = BaseMat;
        RG01.isKinematic = true;
        BasePos = parent0.GetChild(2).transform.position + (-Vector3.up);
        isMove = true;
    }
    public void NextTag(Vector3 AA, Transform BB)
    {
        MeRender.material = BaseMat;
        BasePos = AA;

        StartCoroutine(Distest());


        GetBox01 pp = parent0.GetComponent<GetBox01>();
        pp.Nowlist[pp.NowNumber - 1] = null;
        pp.NowNumber--;



        parent0 = BB.parent;//new pos1
        GetBox01 pp0 = BB.parent.GetComponent<GetBox01>();
        pp0.NowNumber++;
        pp0.Nowlist[pp0.NowNumber - 1] = transform;


    }

    public void Reback()
    {
        MeRender.material = BaseMat;
        RG01.isKinematic = false;
        RG01.velocity = new Vector3(0, -10, 0);
        BasePos = parent0.GetChild(2).transform.position;
        isMove = false;

    }

    IEnumerator Distest()
    {
        float dis = 100;
        do
        {
            dis = Vector3.Distance(this.transform.position, BasePos);
            yield return new WaitForEndOfFrame();

        } while (dis >= 0.25f);

        MeRender.material = BaseMat;
        isMove = false;
        RG01.isKinematic = false;
        RG01.velocity = new Vector3(0, -5, 0);
    }

    // Update is called once per frame
    void Update()
    {

        if (isMove)
        {
            this.transform.position = Vector3.Lerp(this.transform.position, BasePos, 0.35f);
        }
   



    }





}
