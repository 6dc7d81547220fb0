using UnityEngine;

/// <summary>
/// Logs world and local position and rotation every frame, which adds four log lines per frame.
/// </summary>
public class posausgbe : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		Debug.Log(transform.name + " Position: " + transform.position);
		Debug.Log(transform.name + " Local Position: " + transform.localPosition);
		Debug.Log(transform.name + " Rotation: " + transform.rotation);
		Debug.Log(transform.name + " Local Rotation: " + transform.localRotation);
	}
}
