/*
 * Turns on the particle emission of a listed object while that same object is inside this trigger,
 * and turns it off when the object leaves; colliders not in the list are ignored.
 */
using UnityEngine;

public class EmitParticlesOnTrigger : MonoBehaviour {
	
	public GameObject[] ObjectsWithPArticlesToEmit;
	
	// Use this for initialization
	void Start () {
	
		// An empty list only produces a log message, and the trigger handlers then do nothing.
		if(ObjectsWithPArticlesToEmit.Length <= 0)
			Debug.Log("No Particleobjects to emit in object: " + this);
	}

	
	void OnTriggerEnter(Collider other)
	{
		if(ObjectsWithPArticlesToEmit.Length > 0) {
			for (var i = 0; i < ObjectsWithPArticlesToEmit.Length; i++)
			{
				if(other.gameObject == ObjectsWithPArticlesToEmit[i])
				{		
					ObjectsWithPArticlesToEmit[i].GetComponent<ParticleSystem>().enableEmission = true;
				}
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(ObjectsWithPArticlesToEmit.Length > 0) {
			for (var i = 0; i < ObjectsWithPArticlesToEmit.Length; i++)
			{
				if(other.gameObject == ObjectsWithPArticlesToEmit[i])
				{
					ObjectsWithPArticlesToEmit[i].GetComponent<ParticleSystem>().enableEmission = false;
				}
			}
		}
	}
	
}
