using UnityEngine;

/// <summary>
/// One instance survives scene loads and carries the chosen mode (1 normal, 2 extreme, 3 endless)
/// to the end screens.
/// </summary>
public class BGPersistence : MonoBehaviour {
    public static BGPersistence existingPersistence;

    public int difficulty;

    void Awake()
    {
        // A copy arriving with a newly loaded scene destroys itself so the first one stays.
        if (existingPersistence)
        {
            Destroy(this.gameObject);
            return;
        }

        existingPersistence = this;
        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

    }
}
