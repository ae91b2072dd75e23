/*
 * Plays track 2 through the AudioManager each time an object tagged Enemy enters this trigger.
 */
using UnityEngine;

public class Ship : MonoBehaviour {
    private AudioManager audioController;

	// Use this for initialization
	void Start () {
        audioController = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
	}
	
	void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Enemy")
        {
            audioController.Play(2);
        }
    }
}
