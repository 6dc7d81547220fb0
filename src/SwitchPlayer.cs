/*
 * Switches the player's form when the player stays in this trigger while in the form opposite to
 * switchToLight. The switch happens at once, or after waitTimeUntilSwitch seconds with optional
 * bullet time. While the player is inside, switchScript.allowSwitching is kept false; it is set
 * true again on exit or when this component is disabled.
 */
using UnityEngine;
using System.Collections;

public class SwitchPlayer : MonoBehaviour
{
	public float waitTimeUntilSwitch;
	public bool switchToLight = true;
	private bool isGoingToSwitch;
    public float ZeroTimeScaleDuration = 0.1f;
	public bool SwitchWithBulletTime;
	public float BulletTimeTimeScaleAdaptationSpeed;

	IEnumerator DoSwitchAfterSeconds()
	{
		yield return new WaitForSeconds(waitTimeUntilSwitch);
		// A dying player is not switched, but allowSwitching is still cleared.
		if (!Player.Instance.isDying)
		{
			Player.Instance.switchScript.SwitchNow();
		}
		Player.Instance.switchScript.allowSwitching = false;
		isGoingToSwitch = false;
	}

	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.CompareTag("Player") && Player.Instance.switchScript.allowSwitching) Player.Instance.switchScript.allowSwitching = false;

		// OnTriggerStay fires every physics step, so this return keeps a pending delayed switch
		// from being scheduled twice.
		if (Player.Instance.isMrLight == switchToLight || isGoingToSwitch) return;

		if (other.gameObject.CompareTag("Player") && !Player.Instance.isDying && (switchToLight != Player.Instance.isMrLight))
		{

			// Only an exact zero switches at once.
			if (waitTimeUntilSwitch == 0.0f)
			{
				Player.Instance.switchScript.SwitchNow();
				Player.Instance.switchScript.allowSwitching = false;
			}
			else
			{
				isGoingToSwitch = true;

                if (SwitchWithBulletTime)
                {
                    Player.Instance.bulletTimeScript.activateBulletTime(BulletTimeTimeScaleAdaptationSpeed, ZeroTimeScaleDuration, waitTimeUntilSwitch);
                }
				StartCoroutine(DoSwitchAfterSeconds());
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			Player.Instance.switchScript.allowSwitching = true;
		}
	}

	void OnDisable()
	{
		Player.Instance.switchScript.allowSwitching = true;
	}
}
