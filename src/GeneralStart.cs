/*
 * Keeps one instance across scene loads, destroying duplicates; the first one sets windowed mode
 * and a 24 fps target.
 */
using UnityEngine;

public class GeneralStart : MonoBehaviour {
	public static GeneralStart instance;

	void Awake(){
		if (instance != null) {
			Destroy (gameObject);
		}
		else {
			instance = this;
			DontDestroyOnLoad(gameObject);
			DoAwake ();
		}
	}
        
    void DoAwake() {
        Screen.fullScreen = false;
		Application.targetFrameRate = 24;
    }
}
