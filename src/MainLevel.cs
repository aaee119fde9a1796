using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MainLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
    }

 

    public void Nextlevel(string AA)
    {
        SceneManager.LoadScene(AA);
    }


    // Update is called once per frame
    void Update () {
		
	}
}
