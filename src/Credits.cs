using UnityEngine;

public class Credits : MonoBehaviour {
    private AudioManager audioController;

	// Use this for initialization
	void Start () {
        audioController = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();

        // Index 6 is the same clip GameOver plays on a win.
        audioController.Play(6);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void MenuButton()
    {
        // Scene names are matched by string; renaming a scene breaks this.
        Application.LoadLevel("Start");
    }
}
