/*
 * Runs a level's pause panel and saves and restores the disk stacks on three pegs. Start fills the
 * panel with the level's stars, titles in the chosen language and best records. It then reads the
 * scene's lock value from PlayerPrefs and either rebuilds the disks saved by Show or stacks NowTag
 * fresh disks on the third peg, and finally sets the lock value to 2. Show pauses the Gamemanager
 * timer and writes each peg's disks, the move count and the elapsed time under scene-prefixed
 * keys, then calls AdsManager. StopTime refreshes the panel and pauses the timer; continue01
 * resumes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LockTime : MonoBehaviour
{
    public Gamemanager GM01;
    public Transform Main;

    /// <summary>
    /// Level number. It is the count of disks placed on a fresh start and, minus one, the index
    /// into the level string, so it must be at least 1.
    /// </summary>
    public int NowTag;
    /// <summary>
    /// Three pegs. Start overwrites slots 0 to 2 with the objects named box1, box2 and box3, so the
    /// array needs at least three entries.
    /// </summary>
    public Transform[] Baselist;
    public string nowSceneName;
    /// <summary>
    /// Scene lock value read in Start. The value 3 restores a saved layout and any other value
    /// builds a fresh stack; a completed Start always leaves it at 2.
    /// </summary>
    private int islock;
    private int language;
    /// <summary>
    /// Disk prefabs indexed by size. The prefab at index i is spawned with the name i+1, and the
    /// saved layout stores i as a single digit, so only indices 0 to 9 survive a save and restore.
    /// </summary>
    public Transform[] DiskList;
    /// <summary>
    /// Stays null when the scene has no object named ADS.
    /// </summary>
    private AdsManager ads;
    public Text title1;
    public Text title2;
    /// <summary>
    /// When false, no fresh disks are spawned and only a saved layout is rebuilt.
    /// </summary>
    public bool isAdd;
    public Transform ET;
    public Transform EM;
    public Transform CT;
    public Transform CM;
    public Text ShowT;
    public Text ShowM;
    /// <summary>
    /// Star icons. Start and reload only switch them on, never off.
    /// </summary>
    public Transform xing01;
    public Transform xing02;
    public Transform xing03;

    private IEnumerator Start()
    {
        Debug.Log("I0Lock" + PlayerPrefs.GetInt("I0Lock"));

        Baselist[0] = GameObject.Find("box1").transform;
        Baselist[1] = GameObject.Find("box2").transform;
        Baselist[2] = GameObject.Find("box3").transform;

        Scene currentScene = SceneManager.GetActiveScene();
        nowSceneName = currentScene.name;
        language = PlayerPrefs.GetInt("Language", 0);
        // One character per level. The default has ten '0' characters, so a player with no record
        // sees no stars.
        string LevelNums = PlayerPrefs.GetString("level", "0000000000");

        // The characters '1' to '3' light that many stars and any other character lights none.
        // Example: with the string "2300000000" and NowTag 2, the character read is '3', so all
        // three stars show.
        if (LevelNums[NowTag - 1] == '1')
            xing01.gameObject.SetActive(true);
        else if (LevelNums[NowTag - 1] == '2')
        {
            xing01.gameObject.SetActive(true);
            xing02.gameObject.SetActive(true);
        }
        else if (LevelNums[NowTag - 1] == '3')
        {
            xing01.gameObject.SetActive(true);
            xing02.gameObject.SetActive(true);
            xing03.gameObject.SetActive(true);
        }

        if (language != 2)
        {
            CT.gameObject.SetActive(true);
            CM.gameObject.SetActive(true);
            ET.gameObject.SetActive(false);
            EM.gameObject.SetActive(false);
            title1.text = "休息一下";
            title2.text = "观看广告即可保存进度\n下次继续挑战";
            // 30000 is the default that means no best time is stored. The key uses only the first
            // character of the scene name, so scenes that share that character share one record.
            if (PlayerPrefs.GetInt("besttime" + currentScene.name[0].ToString(), 30000) != 30000)
            {
                // Splits the stored seconds into minutes and seconds, e.g. 125 shows as 2分5秒.
                ShowT.text = (PlayerPrefs.GetInt("besttime" + currentScene.name[0].ToString(), 0) / 60) + "分" + (PlayerPrefs.GetInt("besttime" + currentScene.name[0].ToString(), 0) % 60) + "秒";
                ShowM.text = PlayerPrefs.GetInt("bestTag" + currentScene.name[0].ToString(), 0).ToString() + "次";
            }
            else
            {
                ShowT.text = "00";
                ShowM.text = "00";
            }
        }
        else
        {
            ET.gameObject.SetActive(true);
            EM.gameObject.SetActive(true);
            CT.gameObject.SetActive(false);
            CM.gameObject.SetActive(false);
            EM.GetComponent<Text>().text = "BestMove:";
            title1.text = "Half-Time";
            title2.text = "Watch the ads to save your progress \n continue the challenge next time";
            if (PlayerPrefs.GetInt("besttime" + currentScene.name[0].ToString(), 30000) != 30000)
            {
                // Same split as the other branch, e.g. 125 shows as 2M5S.
                ShowT.text = (PlayerPrefs.GetInt("besttime" + currentScene.name[0].ToString(), 0) / 60) + "M" + (PlayerPrefs.GetInt("besttime" + currentScene.name[0].ToString(), 0) % 60) + "S";
                ShowM.text = PlayerPrefs.GetInt("bestTag" + currentScene.name[0].ToString(), 0).ToString();
            }
            else
            {
                ShowT.text = "00";
                ShowM.text = "00";
            }
        }

        Main = GameObject.Find("Main").transform;
        GM01 = Main.GetComponent<Gamemanager>();
        // Waits for the end of this frame before looking up ADS and reading the lock value.
        yield return new WaitForEndOfFrame();

        GameObject adsObject = GameObject.Find("ADS");
        if (adsObject != null)
        {
            ads = adsObject.GetComponent<AdsManager>();
        }

        islock = PlayerPrefs.GetInt(nowSceneName + "Lock", 0);
        Debug.Log("是否为重置" + islock);


        // A value of 3 rebuilds the layout saved by Show; the key is reset to 2 before anything is
        // spawned.
        if (islock == 3)
        {
            PlayerPrefs.SetInt(nowSceneName + "Lock", 2);
            // Three digit strings joined by '#', one per peg, each digit a DiskList index, lowest
            // spawned first. Example: "21#0#" puts DiskList[2] then DiskList[1] on peg 1,
            // DiskList[0] on peg 2 and nothing on peg 3.
            string savedList = PlayerPrefs.GetString(nowSceneName + "List", "");
            print("List::" + nowSceneName + "List/" + savedList);
            Debug.Log("重置" + savedList);

            // An empty saved string skips to the fresh-stack placement in the else branch.
            if (savedList.Length != 0)
            {
                string[] boxList = savedList.Split('#');
                for (int i = 0; i < boxList[0].Length; i++)
                {
                    int diskIndex = int.Parse(boxList[0][i].ToString());
                    Transform disk = Instantiate(DiskList[diskIndex], Baselist[0].position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    Debug.Log("nyn" + i);
                    disk.parent = Main;
                    // Each disk starts 8 units above its peg plus one unit per position, so the
                    // third digit's disk starts 10 units up.
                    disk.position = Baselist[0].position + Vector3.up * (8 + i);
                    disk.name = (diskIndex + 1).ToString();
                    // Waits one frame after each spawn before giving that disk its downward
                    // velocity, so a restored stack appears over several frames. The fresh-stack
                    // loops don't wait.
                    yield return new WaitForEndOfFrame();
                    Rigidbody body = disk.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        // Starts the fall at 5 units per second downward. A disk without a
                        // Rigidbody gets no velocity.
                        body.velocity = new Vector3(0, -5, 0);
                    }
                }

                yield return new WaitForEndOfFrame();
                // 处理盘子列表
                for (int i = 0; i < boxList[1].Length; i++)
                {
                    int diskIndex = int.Parse(boxList[1][i].ToString());
                    Transform disk = Instantiate(DiskList[diskIndex], Baselist[1].position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    Debug.Log("nyn1" + i);
                    disk.parent = Main;
                    disk.position = Baselist[1].position + Vector3.up * (8 + i);
                    disk.name = (diskIndex + 1).ToString();
                    yield return new WaitForEndOfFrame();
                    Rigidbody body = disk.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        body.velocity = new Vector3(0, -5, 0);
                    }
                }

                yield return new WaitForEndOfFrame();
                for (int i = 0; i < boxList[2].Length; i++)
                {
                    int diskIndex = int.Parse(boxList[2][i].ToString());
                    Transform disk = Instantiate(DiskList[diskIndex], Baselist[2].position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    disk.parent = Main;
                    disk.position = Baselist[2].position + Vector3.up * (8 + i);
                    disk.name = (diskIndex + 1).ToString();
                    yield return new WaitForEndOfFrame();
                    Rigidbody body = disk.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        body.velocity = new Vector3(0, -5, 0);
                    }
                }
            }
            else
            {
                if (isAdd)
                {
                    Debug.Log("初始化摆放");
                    // Builds the fresh stack on the third peg with the highest index at the
                    // bottom. With NowTag 3: DiskList[2] named "3" at height 8, DiskList[1] named
                    // "2" at 9, DiskList[0] named "1" at 10.
                    for (int p = 0; p < NowTag; p++)
                    {
                        Transform disk = Instantiate(DiskList[NowTag - p - 1], Baselist[2].position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                        disk.parent = Main;
                        disk.position = Baselist[2].position + Vector3.up * (8 + p);
                        disk.name = (NowTag - p).ToString();

                        Rigidbody body = disk.GetComponent<Rigidbody>();
                        if (body != null)
                        {
                            body.velocity = new Vector3(0, -5, 0);
                        }
                    }
                }
            }

            print(PlayerPrefs.GetInt(nowSceneName + "touchTag", 0));
            print(PlayerPrefs.GetInt(nowSceneName + "Timetag", 0));

            // Restores the move count and elapsed time that Show saved, into the Gamemanager found
            // earlier in this method.
            GM01.touchTag = PlayerPrefs.GetInt(nowSceneName + "touchTag", 0);
            GM01.Timetag = PlayerPrefs.GetInt(nowSceneName + "Timetag", 0);
        }
        else if (islock > 1)
        {
            if (isAdd)
            {
                Debug.Log("初始化摆放");
                for (int p = 0; p < NowTag; p++)
                {
                    Transform disk = Instantiate(DiskList[NowTag - p - 1], Baselist[2].position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    disk.parent = Main;
                    disk.position = Baselist[2].position + Vector3.up * (8 + p);
                    disk.name = (NowTag - p).ToString();
                    Rigidbody body = disk.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        body.velocity = new Vector3(0, -5, 0);
                    }
                }
            }
        }
        else
        {
            if (isAdd)
            {
                Debug.Log("初始化摆放");
                for (int p = 0; p < NowTag; p++)
                {
                    Transform disk = Instantiate(DiskList[NowTag - p - 1], Baselist[2].position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                    disk.parent = Main;
                    disk.position = Baselist[2].position + Vector3.up * (8 + p);
                    disk.name = (NowTag - p).ToString();
                    Rigidbody body = disk.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        body.velocity = new Vector3(0, -5, 0);
                    }
                }
            }

        }
        // Reached after every branch once the coroutine runs to its end.
        PlayerPrefs.SetInt(nowSceneName + "Lock", 2);
    }
    public void Show()
    {
        // Pauses the Gamemanager timer before the snapshot.
        GM01.istimeloop = false;
        string box1List = "";
        // Reads ten slots of each peg's BoxGet list and appends each filled slot's disk name minus
        // one as a digit, the inverse of the naming in Start. Disks named 3 and 2 give "21".
        for (int i = 0; i < 10; i++)
        {
            BoxGet box = Baselist[0].GetComponent<BoxGet>();

            if (box.list[i] != null)
                box1List += int.Parse(box.list[i].name) - 1;
        }
        Debug.Log(box1List);

        string box2List = "";
        for (int i = 0; i < 10; i++)
        {
            BoxGet box = Baselist[1].GetComponent<BoxGet>();

            if (box.list[i] != null)
                box2List += int.Parse(box.list[i].name) - 1;
        }
        Debug.Log(box2List);

        string box3List = "";
        for (int i = 0; i < 10; i++)
        {
            BoxGet box = Baselist[2].GetComponent<BoxGet>();

            if (box.list[i] != null)
                box3List += int.Parse(box.list[i].name) - 1;
        }
        Debug.Log(box3List);

        // Written under the scene name plus "List" in the same peg1#peg2#peg3 form that Start
        // splits on '#'.
        PlayerPrefs.SetString(nowSceneName + "List", box1List + "#" + box2List + "#" + box3List);

        Debug.Log(PlayerPrefs.GetString(nowSceneName + "List"));

        print("List::" + nowSceneName + "List" + box1List + "#" + box2List + "#" + box3List);

        // Saved so Start's restore path can put these counters back into Gamemanager.
        PlayerPrefs.SetInt(nowSceneName + "touchTag", GM01.touchTag);
        PlayerPrefs.SetInt(nowSceneName + "Timetag", GM01.Timetag);

        Debug.Log(box1List + "#" + box2List + "#" + box3List);

        // Passes the scene's lock key to AdsManager.SaveLevel. Start rebuilds from the saved list
        // only when this key holds 3.
        ads.SaveLevel(nowSceneName + "Lock");
    }
    /// <summary>
    /// Resumes the timer paused by Show or StopTime.
    /// </summary>
    public void continue01()
    {
        GM01.istimeloop = true;
    }

    /// <summary>
    /// Refreshes the panel text and stars from PlayerPrefs, then pauses the timer.
    /// </summary>
    public void StopTime()
    {
        reload();
        GM01.istimeloop = false;

    }

    public void ShowADS()
    {
        ads.ShowReward();
    }

    /// <summary>
    /// Repeats Start's panel setup so the stars and best records reflect current PlayerPrefs. It
    /// does not touch disks, the lock value or Main.
    /// </summary>
    private void reload()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        language = PlayerPrefs.GetInt("Language", 0);
        string LevelNums = PlayerPrefs.GetString("level", "0000000000");

        if (LevelNums[NowTag - 1] == '1')
            xing01.gameObject.SetActive(true);
        else if (LevelNums[NowTag - 1] == '2')
        {
            xing01.gameObject.SetActive(true);
            xing02.gameObject.SetActive(true);
        }
        else if (LevelNums[NowTag - 1] == '3')
        {
            xing01.gameObject.SetActive(true);
            xing02.gameObject.SetActive(true);
            xing03.gameObject.SetActive(true);
        }

        if (language != 2)
        {
            CT.gameObject.SetActive(true);
            CM.gameObject.SetActive(true);
            ET.gameObject.SetActive(false);
            EM.gameObject.SetActive(false);
            title1.text = "休息一下";
            title2.text = "观看广告即可保存进度\n下次继续挑战";
            if (PlayerPrefs.GetInt("besttime" + currentScene.name[0].ToString(), 30000) != 30000)
            {
                ShowT.text = (PlayerPrefs.GetInt("besttime" + currentScene.name[0].ToString(), 0) / 60) + "分" + (PlayerPrefs.GetInt("besttime" + currentScene.name[0].ToString(), 0) % 60) + "秒";
                ShowM.text = PlayerPrefs.GetInt("bestTag" + currentScene.name[0].ToString(), 0).ToString() + "次";
            }
            else
            {
                ShowT.text = "00";
                ShowM.text = "00";
            }
        }
        else
        {
            ET.gameObject.SetActive(true);
            EM.gameObject.SetActive(true);
            CT.gameObject.SetActive(false);
            CM.gameObject.SetActive(false);
            EM.GetComponent<Text>().text = "BestMove:";
            title1.text = "Half-Time";
            title2.text = "Watch the ads to save your progress \n continue the challenge next time";
            if (PlayerPrefs.GetInt("besttime" + currentScene.name[0].ToString(), 30000) != 30000)
            {
                ShowT.text = (PlayerPrefs.GetInt("besttime" + currentScene.name[0].ToString(), 0) / 60) + "M" + (PlayerPrefs.GetInt("besttime" + currentScene.name[0].ToString(), 0) % 60) + "S";
                ShowM.text = PlayerPrefs.GetInt("bestTag" + currentScene.name[0].ToString(), 0).ToString();
            }
            else
            {
                ShowT.text = "00";
                ShowM.text = "00";
            }
        }
    }
}
