/*
 * Turns pivotBox about z to move the player around the center. It either follows the mouse's
 * horizontal position or steps with keys and on-screen buttons, and Teleport jumps it by
 * rotIncrement. It also spins the Protector about its x axis, reversing the spin when the move
 * direction changes. In the tutorial, the time held in Move drives the prompts: holding left for
 * 0.8 seconds switches to the right prompt, and holding right for 0.8 seconds loads the main
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Movement : MonoBehaviour {
    public bool mouseControl;
    public bool tutorial;
    public GameObject pivotBox;
    public float sensitivity;
    public float rotIncrement;
    public GameObject leftPrompt;
    public GameObject rightPrompt;
    public Text tutorialText;
    private GameObject spaceShip;

    public GameObject leftCCW;
    public GameObject rightCW;

    private int xWidth;
    private float rotBase;
    private float rotationCounter;
    private bool isMovingCCW;
    private bool rotationBool;
    private bool tutRightBool;
    private bool tutLeftBool;
    private float tutLeftCounter;
    private float tutRightCounter;
    private bool leftPressed;
    private bool rightPressed;

	// Use this for initialization
	void Start () {
        xWidth = Screen.width;
        rotBase = 0.0f;

        if(tutorial)
        {
            tutLeftBool = true;
        }

        spaceShip = GameObject.FindGameObjectWithTag("Protector");
	}
	
	// Update is called once per frame
	void Update () {
        if (mouseControl)
        {
            // Mouse x from 0 to the screen width maps to 0 to 360 degrees times sensitivity. For
            // example, sensitivity 1 with the mouse at half the width gives 180 plus rotBase, the
            // sum of teleports so far.
            pivotBox.transform.eulerAngles = new Vector3(0.0f, 0.0f, ((Input.mousePosition.x / xWidth) * 360.0f * sensitivity) + rotBase);

            if (Input.GetMouseButtonDown(0))
            {
                Teleport();
            }
        }
        else
        {
            // Right or down, or the held right button, moves clockwise with direction -1. That
            // branch is checked first, so it wins when both directions are held.
            if ((Input.GetAxisRaw("Horizontal") > 0.0f) || (Input.GetAxisRaw("Vertical") < 0.0f) || rightPressed == true)
            {
                Move(-1);
            }
            else if ((Input.GetAxisRaw("Horizontal") < 0.0f) || (Input.GetAxisRaw("Vertical") > 0.0f) || leftPressed == true)
            {
                Move(1);
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                Teleport();
                Debug.Log("Teleport");
            }
        }

        rotationCounter += Time.deltaTime;

        if (rotationBool)
        {
            spaceShip.transform.localEulerAngles = new Vector3(-rotationCounter * 180.0f, 0.0f, 0.0f);
        }
        else
        {
            spaceShip.transform.localEulerAngles = new Vector3(rotationCounter * 180.0f, 0.0f, 0.0f);
        }

        if(tutorial)
        {
            Tutorial();
        }
	}

    void Teleport()
    {
        rotBase += rotIncrement;

        if (mouseControl == false)
        {
            // With keys the pivot turns at once; with the mouse, the new rotBase is applied on the
            // next Update.
            pivotBox.transform.eulerAngles = new Vector3(0.0f, 0.0f, pivotBox.transform.eulerAngles.z + rotIncrement);
        }
    }

    void Tutorial()
    {
        if (tutLeftBool)
        {
            tutorialText.text = "Hello! Welcome!\nTouch left to move counter-clockwise.";
            leftPrompt.SetActive(true);
            rightPrompt.SetActive(false);
            leftCCW.SetActive(true);
            rightCW.SetActive(false);
        }

        if (tutRightBool)
        {
            tutorialText.text = "Hello! Welcome!\nTouch right to move clockwise.";
            rightPrompt.SetActive(true);
            leftPrompt.SetActive(false);
            leftCCW.SetActive(false);
            rightCW.SetActive(true);
        }

        // Each counter grows only while its prompt is active, so the left step must be finished
        // before the right one counts.
        if(tutRightCounter >= 0.8f)
        {
            Application.LoadLevel("Main");
        }

        if (tutLeftCounter >= 0.8f)
        {
            tutRightBool = true;
            tutLeftBool = false;
        }
    }

    public void Move(int direction)
    {
        float x = 0.0f;

        if (direction == 1)
        {
            // Turns 5 × sensitivity degrees per frame, so the turn speed depends on the frame
            // rate.
            x = (5.0f * sensitivity);

            if (tutorial == true)
            {
                if (tutLeftBool == true)
                {
                    tutLeftCounter += Time.deltaTime;
                }
            }

            if (rotationBool)
            {
                rotationBool = false;
                rotationCounter = -rotationCounter;
            }
        }

        if (direction == -1)
        {
            x = (-5.0f * sensitivity);

            if (tutorial == true)
            {
                if (tutRightBool == true)
                {
                    tutRightCounter += Time.deltaTime;
                }
            }

            if (rotationBool == false)
            {
                rotationBool = true;
                rotationCounter = -rotationCounter;
            }
        }

        pivotBox.transform.eulerAngles = new Vector3(0.0f, 0.0f, pivotBox.transform.eulerAngles.z + x);
    }

    /// <summary>
    /// leftPressed stays true between the press and release calls, so Update calls Move every frame
    /// in between.
    /// </summary>
    public void leftButtonPressed()
    {
        leftPressed = true;
    }

    public void leftButtonReleased()
    {
        leftPressed = false;
    }

    public void rightButtonPressed()
    {
        rightPressed = true;
    }

    public void rightButtonReleased()
    {
        rightPressed = false;
    }
}
