/*
 * Registers the device with a game server and uploads its saved state, or, when isOne is off, only
 * localizes an about panel. On a first run (no saved "ID") One01 posts device data, saves the
 * numeric ID from the reply and then calls Update_LevelTag. Otherwise Update_LevelTag runs
 * directly. Update_LevelTag posts the ID and the "ads01" flag, passes the reply to the "ADS"
 * object and loads the home scene. Network errors show RetSet. A reply that cannot be parsed
 * retries through repaly after five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System;



public class Login02 : MonoBehaviour
{
    public DateTime EndTime;

    string PhoneInfo;

    string Name;

    public string Info0;

    public string count;

    int id;

    public bool isOne;
    string LastTime;

    public Font AA;
    public Font BB;
    public Text name01;
    public Text ret01;
    public Text aboutname;
    public Transform RetSet;
    public Text aboutUS_;
    // The game server's address; the host points it at the server in use.
    public string Server = "http://backup.hanoi-game.example";

    // Use this for initialization
    void Start()
    {
        if (isOne)
        {
            PhoneInfo = SystemInfo.deviceUniqueIdentifier;
            print(PhoneInfo);

            Name = SystemInfo.deviceModel;
            print(SystemInfo.deviceModel);
            // The model name is URL-escaped here, so the form carries the escaped text rather than
            // the raw model string.
            Name = WWW.EscapeURL(Name);
            print(Name);

            // 0 is both the default when nothing is saved and the marker for a device that has not
            // registered yet.
            id = PlayerPrefs.GetInt("ID", 0);

            if (id == 0)
            {
                StartCoroutine(One01());

                // A fresh registration also resets the saved "Playlevel" to 0.
                PlayerPrefs.SetInt("Playlevel", 0);
            }
            else
            {
                print("ID" + id);
                StartCoroutine(Update_LevelTag());
            }
        }

        if (!isOne)
        {
            AboutUS();
        }

    }


    IEnumerator One01()
    {
        print(" One01()");
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("paw", "YOUR_API_PASSWORD");
        wwwForm.AddField("PhoneNumber", PhoneInfo);
        wwwForm.AddField("Tag", count);
        wwwForm.AddField("DeviceName", Name);
        wwwForm.AddField("Info0", Info0);
        wwwForm.AddField("ID", id);

        string url = Server + "/Projects/Class/hannuota/game02/Login02.php";
        WWW GetID = new WWW(url, wwwForm);
        yield return GetID;

        if (!string.IsNullOrEmpty(GetID.error))
        {
            print("第一次联网失败");
        
            RetSet.gameObject.SetActive(true);

        }
        else
        {
            try
            {

                //获取返回值
                print(GetID.text);
                // The reply must be a bare integer, or the catch branch runs. A reply of 0 saves
                // nothing and leaves id at 0, yet the upload below still runs with ID 0.
                int newId = int.Parse(GetID.text);
                if (newId != 0)
                {
                    PlayerPrefs.SetInt("ID", newId);
                    id = newId;
                    print("ID" + newId);
                }

                StartCoroutine(Update_LevelTag());


            }
            catch
            {
                print("第一次联网失败ID数据解析失败");
                // The method is invoked by its name as a string, so renaming repaly stops this
                // retry without a compile error.
                Invoke("repaly", 5);
            }

        }
    }

    /// <summary>
    /// Repeats the Start branching, but reads the saved ID again, so an ID stored since then skips
    /// registration.
    /// </summary>
    public void repaly()
    {
        id = PlayerPrefs.GetInt("ID", 0);
        if (id == 0)
        {
            StartCoroutine(One01());

            PlayerPrefs.SetInt("Playlevel", 0);
        }
        else
        {
            print("ID" + id);
            StartCoroutine(Update_LevelTag());
        }
    }
    IEnumerator Update_LevelTag()
    {

        // Waits one second before the upload starts, on both the first-run path and the returning
        // path.
        yield return new WaitForSeconds(1);

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("paw", "YOUR_API_PASSWORD");
        wwwForm.AddField("ADS", PlayerPrefs.GetInt("ads01", 0));
        wwwForm.AddField("ID", id);

        string url = Server + "/Projects/Class/hannuota/game02/Update_list.php";
        WWW LevelTag = new WWW(url, wwwForm);
        yield return LevelTag;

        if (!string.IsNullOrEmpty(LevelTag.error))
        {
            print("联网失败");
            RetSet.gameObject.SetActive(true);
        }
        else
        {

            //获取返回值
            print(LevelTag.text);
            print("UP_OK");

        


            // The server's reply text is handed over unchanged to the dontDel component on the
            // object named "ADS".
            dontDel ads = GameObject.Find("ADS").GetComponent<dontDel>();
            if (ads != null)
            {
                ads.Getlist = LevelTag.text;
            }

            // Only the instance with isOne set moves on to the home scene.
            if (isOne)
            {
                SceneManager.LoadScene("Game02_Home");
            }


        }


    }

    /// <summary>
    /// true stores 1 and false stores 2. Reloading "Base0" lets AboutUS apply the new choice.
    /// </summary>
    public void langauge(bool chinese)
    {
        if (chinese)
        {
            PlayerPrefs.SetInt("Language", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Language", 2);
        }

        SceneManager.LoadScene("Base0");

    }


    public void AboutUS()
    {
        // Any value below 2, including 0 when no language was ever chosen, selects the Chinese
        // texts with font AA. Only 2 selects English with BB.
        if (PlayerPrefs.GetInt("Language", 0) < 2)
        {
            aboutUS_.font = AA;
            name01.font = AA;
            ret01.font = AA;
            aboutname.font = AA;
            name01.text = "颜色汉诺塔";
            ret01.text = "重新挑战";
            aboutname.text = "关于我们";
            aboutUS_.text = "本项目由\n示例工作室\n互动教育实验室\n(Interactive Education Lab)\n亲情奉献";
        }
        else
        {
            aboutUS_.font = BB;
            name01.font = BB;
            ret01.font = BB;
            aboutname.font = BB;
            name01.text = "Color Hanoi Tower";
            ret01.text = "Reset";
            aboutname.text = "About Me";
            aboutUS_.text = "The copyright belongs to \n EXAMPLE STUDIO\n[Interactive Education Lab] \nTHANKS";
        }

    }


}
