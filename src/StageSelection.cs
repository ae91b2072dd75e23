using UnityEngine;
using UnityEngine.UI;

public class StageSelection : MonoBehaviour {
	public GameObject regularMedal;
	public GameObject extremeMedal;
	private Saving saveController;
	private AudioManager audioController;

	// Use this for initialization
	void Start () {
		// Needs tagged DataStorage and AudioManager objects present, or this throws on entering
		// the scene.
		saveController = GameObject.FindGameObjectWithTag ("DataStorage").GetComponent<Saving> ();
		audioController = GameObject.FindGameObjectWithTag ("AudioManager").GetComponent<AudioManager> ();
		audioController.Play (4);
		// Medals only show once a win is saved; both start hidden otherwise, so the flags must
		// already be loaded by the start screen.
		if(saveController.normalWin){
			regularMedal.SetActive(true);
		}
		if(saveController.extremeWin){
			extremeMedal.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void NormalButt(){
		//loads the regular game
		Application.LoadLevel ("Main");
	}

	public void ExtremeButt() {
		//loads the extreme game
		Application.LoadLevel ("EXTREME");
	}

	public void EnduranceButt() {
		//loads the endurance game
		Application.LoadLevel ("Endurance");
	}

	public void MenuButton(){
		Application.LoadLevel ("Start");
	}
}
