/*
 * Moves an enemy toward the object tagged Target, using the speed that object's Difficulty had
 * when this enemy started. It spins the enemy with a random torque and hides it when it touches
 * the Protector.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
    public GameObject innerSphere;
    private float speed;
    private Vector3 torque;

    void Awake()
    {
        torque.x = Random.Range(-5, 5);
        torque.y = Random.Range(-5, 5);
        torque.z = Random.Range(-5, 5);
        this.constantForce.torque = torque;
    }

	// Use this for initialization
	void Start () {
        this.transform.localScale *= Random.Range(0.8f, 1.2f);
        innerSphere = GameObject.FindGameObjectWithTag("Target");
        speed = innerSphere.GetComponent<Difficulty>().enemySpeed;
	}
	
	// Update is called once per frame
	void Update () {
        // The step is speed units per frame, not scaled by time.
        this.transform.position = Vector3.MoveTowards(this.transform.position, innerSphere.transform.position, speed);
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Protector"))
        {
            this.gameObject.SetActive(false);
        }
    }
}
