using UnityEngine;

public class InitializeCheckPointFollower : MonoBehaviour {

    private GameObject player;

	// Use this for initialization
	void Start () {
        // Needs an object named "Player" at start; the marker is placed once at its position.
        player = GameObject.Find("Player");
        this.transform.position = player.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
