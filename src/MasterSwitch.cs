using UnityEngine;

/// <summary>
/// Master switch, which gets also activated if all other needed switches are enabled
///
/// made primarily for play environments where several switches noticeably trigger the "global" switch
/// but can still trigger all animations linked to it by themselves (i.e.) without the master switch triggering it
/// 
/// will trigger all animations set on its own SwitchForObject script
/// </summary>

[RequireComponent(typeof(SwitchForObject))]
public class MasterSwitch : MonoBehaviour {
	
	public GameObject[] otherSwitchesWhichNeedToBeActivated;
	
	bool allSwitchesActivated;
	[HideInInspector]
	public bool masterWasActivated;
	
	SwitchForObject ownSwitchForObject;
	
	void Start()
	{
		ownSwitchForObject = GetComponent<SwitchForObject>();
		
		// set every other involved switch to only activate on the master switch being activated (needed to synchronise all switches)
		for (int i = 0; i < otherSwitchesWhichNeedToBeActivated.Length; ++i)
		{
			// Every listed object must carry a SwitchForObject.
			otherSwitchesWhichNeedToBeActivated[i].GetComponent<SwitchForObject>().isOneOfSeveralButtons = true;
		}
		// The master's own switch also counts toward the condition.
		ownSwitchForObject.isOneOfSeveralButtons = true;
	}
	
	void Update () {
		allSwitchesActivated = true;
		
		// are all switches active?
		if (ownSwitchForObject.activated == false)
		{
			allSwitchesActivated = false;
		}
		for (int i = 0; i < otherSwitchesWhichNeedToBeActivated.Length; ++i)
		{
			if (otherSwitchesWhichNeedToBeActivated[i].GetComponent<SwitchForObject>().activated == false)
			{
				allSwitchesActivated = false;
				break;
			}
		}
		
		// if master is activated, but a sub-switch is off, deactivate master and do it again!
		if (masterWasActivated)
		{
			// When every switch stays active, it returns early so the animation is not retriggered
			// each frame.
			if (!allSwitchesActivated)
				masterWasActivated = false;
			else
				return;	
		}
		
		// enabled master-switch and the current platform
		if (allSwitchesActivated && masterWasActivated == false)
		{
			ownSwitchForObject.triggerAnimationFromMasterSwitch();
			masterWasActivated = true;
		}
	}
}
