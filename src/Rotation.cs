using UnityEngine;

/// <summary>
/// Spins its object about Y at 20 degrees per second, same as the target in Difficulty.
/// </summary>
public class Rotation : MonoBehaviour {
    private float rotationCounter;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void FixedUpdate()
    {
        rotationCounter += Time.deltaTime * 20.0f;
        transform.eulerAngles = new Vector3(0.0f, rotationCounter, 0.0f);
    }
}
