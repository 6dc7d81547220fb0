/*
 * Trigger zone that sets mrLight's CharacterController step offset to StepOffsetToSet while a
 * Player-tagged collider is inside and isMrLight is true, restoring the value captured in Start
 * when it leaves.
 */
using UnityEngine;

public class StepOffsetZone : MonoBehaviour {

	public float StepOffsetToSet;
	/// <summary>
	/// Read once in Start, so exiting the zone restores that start value even if the step offset
	/// was changed elsewhere later.
	/// </summary>
	private float originalOffsetToSet;



	// Use this for initialization
	void Start () {
		CharacterController c = Singleton<Player>.Instance.mrLight.collider as CharacterController;
		originalOffsetToSet = c.stepOffset;

	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player") && Singleton<Player>.Instance.isMrLight)
		{
			CharacterController c = Singleton<Player>.Instance.mrLight.collider as CharacterController;
			c.stepOffset = StepOffsetToSet;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.CompareTag("Player") && Singleton<Player>.Instance.isMrLight)
		{
			CharacterController c = Singleton<Player>.Instance.mrLight.collider as CharacterController;
			c.stepOffset = originalOffsetToSet;
		}
	}




}
