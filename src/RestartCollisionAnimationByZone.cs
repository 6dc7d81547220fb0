/*
 * Rewinds the animations of a StartAnimationOnCollision once they have started and the player is
 * far enough from that object; Start caches that script only if the object and component both
 * exist.
 */
using UnityEngine;

public class RestartCollisionAnimationByZone : MonoBehaviour
{
	
	public GameObject objectWithCollisionTriggerScript;
	
	private StartAnimationOnCollision collisionTriggerScriptOnObject;
	public float maxDistanceToPlayerNotResetting = 5f;
	
	
	void Start ()
	{
		if (objectWithCollisionTriggerScript && objectWithCollisionTriggerScript.GetComponent<StartAnimationOnCollision>())
		{
			collisionTriggerScriptOnObject = objectWithCollisionTriggerScript.GetComponent<StartAnimationOnCollision>();	
		}
	}
	
	void OnTriggerStay (Collider other)
	{
		// The collider staying here must be that object's own, tagged "Player";
		// animationCanBeStarted is false from the start until a rewind ends.
		if (other.CompareTag("Player") && other == objectWithCollisionTriggerScript.collider && collisionTriggerScriptOnObject.animationCanBeStarted == false)
		{
			// if the distance between the player and the platform is at least maxDistanceToPlayerNotResetting, the platform's animation gets reset
			
			if (Vector3.Distance(objectWithCollisionTriggerScript.transform.position, Singleton<Player>.Instance.playerTransform.position) >= maxDistanceToPlayerNotResetting)
			{
				// false picks the slow rewind: speed -2 and a wait of half each clip's time.
				collisionTriggerScriptOnObject.resetAnimation(false);
			}
		}	
	}
}
