/*
 * Keeps one instance: the first to wake becomes instance and survives scene loads, while later
 * copies destroy their own GameObject and return before DontDestroyOnLoad.
 */
using UnityEngine;

public class testing_gameCnotroller : MonoBehaviour {

    public static testing_gameCnotroller instance=null;
    int level = 3;
	// Use this for initialization
	void Awake () {
        
        if (instance == null) {
            instance = this;
            print ("instance");
		}else 
		if (instance != this) {
            print ("deleted");            
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad (gameObject);
	}

    public void printThis(string name)
    {
        Debug.Log("printThis"+name);
    }
    
}
