/*
 * Runs a level from the object that Enemy looks up by the Target tag. Start finds the camera,
 * audio manager, persistent object, save data and the Timer text, stores the mode number and
 * starts the level music. Update spawns enemies just outside the screen on a timer. The title
 * scene spawns from the first frame; other non-tutorial scenes spawn only after the first key
 * press and also grow harder at intervals. FixedUpdate counts the timer down to a win in timed
 * modes, or up in endless mode, and spins this object. OnTriggerEnter ends the run when an enemy
 * reaches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Difficulty : MonoBehaviour {
    public GameObject enemy;
    public GameObject enemy2;
    public bool endless;
    public bool tutorial;
    public bool extreme;
    public bool normal;
    public bool title;
    public float enemySpeed;
    /// <summary>
    /// World coordinates of the top-right screen corner at depth 10, set in Start. Spawn zones lie
    /// just beyond plus or minus these values.
    /// </summary>
    public float edgeX;
    public float edgeY;

    /// <summary>
    /// Seconds since the last spawn. A spawn happens once it reaches spawnThreshold, which
    /// IncreaseDifficulty lowers.
    /// </summary>
    protected float spawnTimer;
    public float spawnThreshold;
    protected float difficultyTimer;
    public float difficultyThreshold;
    public float spawnIncrease;
    public float speedIncrease;

    /// <summary>
    /// In timed modes this is the seconds left. In endless mode it is the seconds survived,
    /// starting from 0.
    /// </summary>
    public float countDownTimer;

    private Camera mainCamera;
    private Text timerText;
    private float rotationCounter;
    private Saving saveController;
    private AudioManager audioController;
    private bool gameStarted;
    private BGPersistence persistenceController;

    public Text endlessHi;

    // Use this for initialization
    void Start() {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        audioController = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
        persistenceController = GameObject.FindGameObjectWithTag("Persistence").GetComponent<BGPersistence>();

        // Maps the screen's top-right corner to world space at distance 10 from the camera. The
        // spawn code uses the negated values as the opposite corner.
        Vector3 temp = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10));

        edgeX = temp.x;
        edgeY = temp.y;

        timerText = GameObject.FindGameObjectWithTag("Timer").GetComponent<Text>();

        if (endless)
        {
            countDownTimer = 0.0f;
        }

        saveController = GameObject.FindGameObjectWithTag("DataStorage").GetComponent<Saving>();

        // The first visit to any non-title level marks the save as started. Passing 0 for the
        // other fields keeps their stored values.
        if(saveController.started == false && title == false)
        {
            saveController.SaveStuff(1, 0, 0, 0);
        }

        if (title == false)
        {
            // Level music is track 8 on a loop; GameOver stops it again.
            audioController.Stop(7);
            audioController.PlayLoop(8, 1.0f);
        }

        // Mode number 1 is normal, 2 extreme and 3 endless. It survives scene loads in the
        // persistent object so GameOver can replay the same level. A scene with none of these
        // flags leaves the last value in place.
        if (normal)
        {
            persistenceController.difficulty = 1;
        }
        else if (extreme)
        {
            persistenceController.difficulty = 2;
        }
        else if (endless)
        {
            persistenceController.difficulty = 3;
        }

        // enduranceHi is whole seconds, shown as m:ss. Example: 125 gives 125/60 = 2 and 125%60 =
        // 5, so the tens digit is 0 and the ones digit is 5, printing 2:05.
        endlessHi.text = "HiScore: " + (Mathf.RoundToInt(saveController.enduranceHi) / 60).ToString() + ":" + (Mathf.RoundToInt(saveController.enduranceHi) % 60 / 10).ToString() + (Mathf.RoundToInt(saveController.enduranceHi) % 60 % 10).ToString();
    }

    // Update is called once per frame
    void Update() {
        if (gameStarted == false)
        {
            if (title == true)
            {
                spawnTimer += Time.deltaTime;
                if (spawnTimer >= spawnThreshold)
                {
                    SpawnEnemy();
                    spawnTimer = 0.0f;
                }
            }
        }
        else
        {
            // After the first key press every non-tutorial scene spawns. Only non-title scenes
            // also raise difficulty every difficultyThreshold seconds.
            if (tutorial == false)
            {
                spawnTimer += Time.deltaTime;

                if (spawnTimer >= spawnThreshold)
                {
                    SpawnEnemy();
                    spawnTimer = 0.0f;
                }

                if (title == false)
                {
                    difficultyTimer += Time.deltaTime;

                    if (difficultyTimer >= difficultyThreshold)
                    {
                        IncreaseDifficulty();
                        difficultyTimer = 0.0f;
                    }
                }
            }
        }

        // Input.anyKey also counts mouse buttons. The check comes after spawning, so the press
        // takes effect on the next frame.
        if (gameStarted == false)
        {
            if (Input.anyKey)
            {
                gameStarted = true;
            }
        }
    }

    void FixedUpdate()
    {
        if (gameStarted)
        {
            if (endless == false && tutorial == false)
            {
                // Time.deltaTime read inside FixedUpdate returns the fixed step, so the timer
                // moves once per physics step.
                countDownTimer -= Time.deltaTime;

                if (title == false)
                {
                    timerText.text = (Mathf.RoundToInt(countDownTimer) / 60).ToString() + ":" + (Mathf.RoundToInt(countDownTimer) % 60 / 10).ToString() + (Mathf.RoundToInt(countDownTimer) % 60 % 10).ToString();
                }

                // These checks repeat every physics step once the threshold is passed. PlayLoop
                // and Play do nothing while their track is already playing, so each sound starts
                // only once.
                if (countDownTimer <= 5.0f)
                {
                    audioController.PlayLoop(0, 1.0f);
                }

                if (countDownTimer <= 0.3f)
                {
                    audioController.Play(1);
                }

                // On a win, the flag is saved by scene name and the win scene is loaded. Scenes
                // with other names save nothing here, and GameOver's own save by mode number
                // covers them.
                if (countDownTimer <= 0.0f)
                {
                    audioController.Stop(0);

                    if (Application.loadedLevelName == "Main")
                    {
                        saveController.SaveStuff(0, 1, 0, 0);
                        Debug.Log("NormalWin!");
                    }

                    if (Application.loadedLevelName == "EXTREME")
                    {
                        saveController.SaveStuff(0, 0, 1, 0);
                    }

                    Application.LoadLevel("WinOver");
                }
            }
            else if (tutorial == false)
            {
                // Endless mode counts up and has no end condition here; only an enemy hit ends it.
                countDownTimer += Time.deltaTime;

                timerText.text = (Mathf.RoundToInt(countDownTimer) / 60).ToString() + ":" + (Mathf.RoundToInt(countDownTimer) % 60 / 10).ToString() + (Mathf.RoundToInt(countDownTimer) % 60 % 10).ToString();
            }
        }
            // The spin runs in every scene, whether the game has started or not.
            rotationCounter += Time.deltaTime * 20.0f;
            transform.eulerAngles = new Vector3(0.0f, rotationCounter, 0.0f);
    }

    void IncreaseDifficulty()
    {
        if (endless == false)
        {
            enemySpeed += speedIncrease;

            spawnThreshold -= spawnIncrease;
        }
        else
        {
            // Endless mode adds a fixed step each interval, so growth is linear. With
            // speedIncrease 1, tan(0.01) × 1.8 adds about 0.018 to the speed. With spawnIncrease
            // 1, tan(0.1) × 0.5 takes about 0.050 off the threshold. Nothing bounds
            // spawnThreshold, so once it reaches zero an enemy spawns every frame.
            enemySpeed += (Mathf.Tan(Mathf.Sqrt(speedIncrease) / 100.0f) * 1.8f);

            spawnThreshold -= (Mathf.Tan(Mathf.Sqrt(spawnIncrease) / 10.0f) * 0.5f);
        }
    }

    void SpawnEnemy()
    {
        // The integer Random.Range returns 0 to 49. Values 26 to 49 (24 of 50) pick enemy, and the
        // rest pick enemy2.
        if (Random.Range(0, 50) > 25)
        {
            // Picks one of eight 2-unit zones just past the screen edge: the four corners, above
            // and below the screen near x = edgeX/2, and left and right of it near y = edgeY/2.
            switch (Random.Range(0, 8))
            {
                case 0: Instantiate(enemy, new Vector3(Random.Range(edgeX, edgeX + 2.0f), Random.Range(edgeY, edgeY + 2.0f), 0.0f), enemy.transform.rotation);
                    break;
                case 1: Instantiate(enemy, new Vector3(Random.Range(-edgeX - 2.0f, -edgeX), Random.Range(-edgeY - 2.0f, -edgeY), 0.0f), enemy.transform.rotation);
                    break;
                case 2: Instantiate(enemy, new Vector3(Random.Range(edgeX, edgeX + 2.0f), Random.Range(-edgeY - 2.0f, -edgeY), 0.0f), enemy.transform.rotation);
                    break;
                case 3: Instantiate(enemy, new Vector3(Random.Range(-edgeX - 2.0f, -edgeX), Random.Range(edgeY, edgeY + 2.0f), 0.0f), enemy.transform.rotation);
                    break;
                case 4: Instantiate(enemy, new Vector3(Random.Range(edgeX / 2.0f - 1.0f, edgeX / 2.0f + 1.0f), Random.Range(edgeY, edgeY + 2.0f), 0.0f), enemy.transform.rotation);
                    break;
                case 5: Instantiate(enemy, new Vector3(Random.Range(edgeX / 2.0f - 1.0f, edgeX / 2.0f + 1.0f), Random.Range(-edgeY - 2.0f, -edgeY), 0.0f), enemy.transform.rotation);
                    break;
                case 6: Instantiate(enemy, new Vector3(Random.Range(edgeX, edgeX + 2.0f), Random.Range(edgeY / 2.0f - 1.0f, edgeY / 2.0f + 1.0f), 0.0f), enemy.transform.rotation);
                    break;
                case 7: Instantiate(enemy, new Vector3(Random.Range(-edgeX - 2.0f, -edgeX), Random.Range(edgeY / 2.0f - 1.0f, edgeY / 2.0f + 1.0f), 0.0f), enemy.transform.rotation);
                    break;
            }
        }
        else
        {
            switch (Random.Range(0, 8))
            {
                case 0: Instantiate(enemy2, new Vector3(Random.Range(edgeX, edgeX + 2.0f), Random.Range(edgeY, edgeY + 2.0f), 0.0f), enemy2.transform.rotation);
                    break;
                case 1: Instantiate(enemy2, new Vector3(Random.Range(-edgeX - 2.0f, -edgeX), Random.Range(-edgeY - 2.0f, -edgeY), 0.0f), enemy2.transform.rotation);
                    break;
                case 2: Instantiate(enemy2, new Vector3(Random.Range(edgeX, edgeX + 2.0f), Random.Range(-edgeY - 2.0f, -edgeY), 0.0f), enemy2.transform.rotation);
                    break;
                case 3: Instantiate(enemy2, new Vector3(Random.Range(-edgeX - 2.0f, -edgeX), Random.Range(edgeY, edgeY + 2.0f), 0.0f), enemy2.transform.rotation);
                    break;
                case 4: Instantiate(enemy2, new Vector3(Random.Range(edgeX / 2.0f - 1.0f, edgeX / 2.0f + 1.0f), Random.Range(edgeY, edgeY + 2.0f), 0.0f), enemy2.transform.rotation);
                    break;
                case 5: Instantiate(enemy2, new Vector3(Random.Range(edgeX / 2.0f - 1.0f, edgeX / 2.0f + 1.0f), Random.Range(-edgeY - 2.0f, -edgeY), 0.0f), enemy2.transform.rotation);
                    break;
                case 6: Instantiate(enemy2, new Vector3(Random.Range(edgeX, edgeX + 2.0f), Random.Range(edgeY / 2.0f - 1.0f, edgeY / 2.0f + 1.0f), 0.0f), enemy2.transform.rotation);
                    break;
                case 7: Instantiate(enemy2, new Vector3(Random.Range(-edgeX - 2.0f, -edgeX), Random.Range(edgeY / 2.0f - 1.0f, edgeY / 2.0f + 1.0f), 0.0f), enemy2.transform.rotation);
                    break;
            }
        }
    }

    /// <summary>
    /// When an enemy reaches the target in endless mode, the time survived is offered as a best
    /// time, and SaveStuff keeps it only if it is higher. On the Start and Selection menus the
    /// enemy is only hidden; anywhere else the game-over scene loads.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            if (endless)
            {
                audioController.Stop(0);
                saveController.SaveStuff(0, 0, 0, Mathf.RoundToInt(countDownTimer));
            }

            if (Application.loadedLevelName == "Start" || Application.loadedLevelName == "Selection")
            {
                other.gameObject.SetActive(false);
            }
            else
            {
                audioController.Stop(0);
                Application.LoadLevel("Over");
            }
        }
    }
}
