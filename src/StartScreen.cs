using UnityEngine;

public class StartScreen : MonoBehaviour {

	//THE VARIABLES NEEDED TO TWEET AN ACHIEVEMENT
	private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
	private const string TWEET_LANGUAGE = "en";
	public GameObject twitterButt;

	private Saving saveController;
	private AudioManager audioController;

	void Awake () {

	}

	// Use this for initialization
	void Start () {
		saveController = GameObject.FindGameObjectWithTag ("DataStorage").GetComponent<Saving> ();
		audioController = GameObject.FindGameObjectWithTag ("AudioManager").GetComponent<AudioManager> ();
		audioController.PlayLoop (7, 1f);
		// Progress is loaded here before any button reads the started or win flags.
		saveController.Load ();

		if (saveController.normalWin) {
			// Sharing is offered only after the regular game is won.
			twitterButt.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayButton(){
		// Order matters: tutorial first, then the main game until it is won, and selection only
		// after a regular win.
		if (!saveController.started){
			//if the tutorial hasn't been played, load tutorial
			Application.LoadLevel("Tutorial");
		}
		else if(!saveController.normalWin){
			//if the regular game hasn't been won, skip level selection
			Application.LoadLevel ("Main");
		}
		else{
			//otherwise, load level selection
			Application.LoadLevel("Selection");
		}
	}

	public void TwitterButton(){
		// Both query values are URL-escaped so the hashtag sign reaches the tweet text intact.
		Application.OpenURL (TWITTER_ADDRESS + 
		                     "?text=" + WWW.EscapeURL ("#wdwdnGame") + 
		                     "&lang=" + WWW.EscapeURL (TWEET_LANGUAGE)); 
	}

	public void CreditsButton(){
		Application.LoadLevel ("Credits");
	}
}
