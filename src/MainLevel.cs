using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MainLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
    }

 

    /// <summary>
    /// The scene must be listed in the build settings to load by name.
    /// </summary>
    public void Nextlevel(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }


    // Update is called once per frame
    void Update () {
		
	}
}
