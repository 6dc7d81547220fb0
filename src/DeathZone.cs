/*
 * A trigger volume that kills the player, resets moveable obstacles that stay inside it, and can
 * play dissolve clips on boxes that enter. The shared playerIsInDeathZone flag on Player makes
 * OnTriggerStay call OnDeath once per stay; entering or leaving the zone clears it.
 */
using UnityEngine;

[AddComponentMenu("Game/Level/Deathzone")]
[RequireComponent(typeof(Collider))]
public class DeathZone : MonoBehaviour
{
    public bool deathZoneShouldKillMoveableObjects = true;
    public bool deathZoneIsActive = true;
	public string ANIM_PRE_L3 = "dissolve";
    public bool shouldDissolveObject;

    private bool playerEntered;

    void Awake()
    {
        // Trigger callbacks need a trigger collider, so a solid one is switched over with a
        // warning.
        if (!collider.isTrigger)
        {
            Debug.LogWarning(name + ": collider is no trigger");
            collider.isTrigger = true;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player")) {
            if (Singleton<Player>.Instance.isDying)
				return;
			
			Singleton<Player>.Instance.playerIsInDeathZone = false;
		}

		//if a box enters it, start a dissolve animation on that object
		if(!shouldDissolveObject)
			return;

		if(other.gameObject.CompareTag("DissolveObject")) {
			Transform boxParent = other.gameObject.transform.parent;
			if(boxParent.GetComponent<Animation>()) {
				Animation mAnimation = boxParent.GetComponent<Animation>();

				foreach (AnimationState state in mAnimation) {
					// Every clip on the box's parent whose name starts with ANIM_PRE_L3 is played;
					// the tagged collider is the box's child.
					if (state.name.Length >= ANIM_PRE_L3.Length && state.name.Substring(0, ANIM_PRE_L3.Length).CompareTo(ANIM_PRE_L3) == 0) {
						mAnimation.Play(state.name);
						
					}
				}
			}
		}

    }

    void OnTriggerStay(Collider other)
    {
		// The flag check returns before both branches, so while it is set, obstacles in the zone
		// are not reset either.
		if (Singleton<Player>.Instance.isDying 
		|| !deathZoneIsActive
		|| Singleton<Player>.Instance.playerIsInDeathZone)
			return;

		if(other.CompareTag("Player")) {
			Player.Instance.playerIsInDeathZone = true;
			Player.Instance.OnDeath();
		}

		if(other.CompareTag("MoveableObstacles") && deathZoneShouldKillMoveableObjects) {
			other.gameObject.GetComponent<box>().reset();
		}
    }

    void OnTriggerExit(Collider other)
    {
		if (other.CompareTag("Player") && !Singleton<Player>.Instance.isDying)
			Singleton<Player>.Instance.playerIsInDeathZone = false;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "deathZone.png");
    }
}
