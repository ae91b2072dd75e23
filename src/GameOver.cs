/*
 * Drives the win and game-over scenes. Start records a win for the stored mode, reloads the save,
 * stops the level music and plays a result sound. In the win scene, Update pages through three
 * text panels with keys or the on-screen buttons, showing the menu and share buttons only on the
 * last page. ReplayButton reloads the level that matches the mode number Difficulty left.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {
    public bool winner;
    public Button forwardButton;
    public Button backwardButton;
    public GameObject[] winText;
    public GameObject menuButtonWin;
    public GameObject twitterButtonWin;

    private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    private const string TWEET_LANGUAGE = "en";

    private float bufferTime;
    private Saving saveController;
    private AudioManager audioController;
    private BGPersistence persistenceController;
    /// <summary>
    /// The page shown. The key checks keep it in 0 to 2, and ForwardButt and BackButt rely on the
    /// button interactable flags set in Update for the same range.
    /// </summary>
    private int pageCounter;

	// Use this for initialization
	void Start () {
        saveController = GameObject.FindGameObjectWithTag("DataStorage").GetComponent<Saving>();
        audioController = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
        persistenceController = GameObject.FindGameObjectWithTag("Persistence").GetComponent<BGPersistence>();

        // In the win scene only, repeats the win save done in Difficulty before the scene change,
        // which also covers a win reached another way.
        if (winner && persistenceController.difficulty == 1)
        {
            saveController.SaveStuff(0, 1, 0, 0);
        }

        if (winner && persistenceController.difficulty == 2)
        {
            saveController.SaveStuff(0, 0, 1, 0);
        }

        // Rereads the file so the fields match disk even when neither save above ran.
        saveController.Load();

        audioController.Stop(8);
		
		if(winner)
		{
			audioController.Play(6);
		}
		else
		{
			audioController.Play(5);
		}
	}
	
	// Update is called once per frame
	void Update () {
        if (winner)
        {
            // The single | evaluates all three key checks; for bools the result is the same as ||.
            if (Input.GetKeyDown(KeyCode.Space) | Input.GetKeyDown(KeyCode.RightArrow) | Input.GetKeyDown(KeyCode.D))
            {
                if (pageCounter < 2)
                {
                    ForwardButt();
                }
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow) | Input.GetKeyDown(KeyCode.A))
            {
                if (pageCounter > 0)
                {
                    BackButt();
                }
            }

            // A page outside 0 to 2 leaves the panels as they were.
            switch (pageCounter)
            {
                case 0: winText[0].SetActive(true);
                    winText[1].SetActive(false);
                    winText[2].SetActive(false);
                    menuButtonWin.SetActive(false);
                    twitterButtonWin.SetActive(false);
                    break;
                case 1: winText[0].SetActive(false);
                    winText[1].SetActive(true);
                    winText[2].SetActive(false);
                    menuButtonWin.SetActive(false);
                    twitterButtonWin.SetActive(false);
                    break;
                case 2: winText[0].SetActive(false);
                    winText[1].SetActive(false);
                    winText[2].SetActive(true);
                    menuButtonWin.SetActive(true);
                    twitterButtonWin.SetActive(true);
                    break;
                default: break;
            }

            if (pageCounter == 0)
            {
                backwardButton.interactable = false;
            }
            else
            {
                backwardButton.interactable = true;
            }

            if (pageCounter >= 2)
            {
                forwardButton.interactable = false;
            }
            else
            {
                forwardButton.interactable = true;
            }
        }

        bufferTime += Time.deltaTime;
	}

    public void MenuButton()
    {
        Application.LoadLevel("Start");
    }

    public void ReplayButton()
    {
        if (persistenceController.difficulty == 1)
        {
            Application.LoadLevel("Main");
        }
        else if (persistenceController.difficulty == 2)
        {
            Application.LoadLevel("EXTREME");
        }
        else if (persistenceController.difficulty == 3)
        {
            Application.LoadLevel("Endurance");
        }
        else
        {
            // Any other mode number, such as 0 before any level set it, falls back to the normal
            // level.
            Application.LoadLevel("Main");
        }
    }

    public void ForwardButt()
    {
        pageCounter++;
    }

    public void BackButt()
    {
        pageCounter--;
    }

    public void TwitterButton()
    {
        // Opens the constant address in the system browser, with the escaped hashtag and language
        // code added as query parameters.
        Application.OpenURL(TWITTER_ADDRESS + "?text=" + WWW.EscapeURL("#wdwdnGame") + "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
    }
}
