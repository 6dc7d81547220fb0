using UnityEngine;
using System.Collections;

/// <summary>
/// The platform dissolves after the player has stood on it for timeToDisolve, stays gone for
/// timeDisolved, and resets once the player has been off it for resetTime.
/// </summary>
[AddComponentMenu("Game/Platform/DissolvingPlatform")]
public class DisolvingPlatform : MonoBehaviour
{
	/// <summary>
	/// Dissolving platform.
	/// 
	/// platform disolves after some time if player stands on it
	/// </summary>
	
	public float timeToDisolve, timeDisolved, resetTime;
	private float onPlatformTimer, resetTimer;
	public GameObject platform;
	
	bool isOnPlatform, isActive;
	private Collider mCollider;
	private Animation mAnimation;
	private Collider mTrigger;
	Vector3 scale;
	
	void Awake()
	{
		// The trigger on this object is separate from the solid collider on platform; both are
		// turned off while dissolved.
		mTrigger = collider;
		mCollider = platform.GetComponent<Collider>();
		mAnimation = platform.GetComponent<Animation>();
		
		isOnPlatform = isActive = false;
		resetTimer = onPlatformTimer = 0;
		
		// init models scale
		scale = platform.transform.localScale;
	}
	
	void OnTriggerEnter (Collider other)
	{
		// check if player is on platform
		if (other.CompareTag("Player"))
		{
			isOnPlatform = true;
			isActive = true;
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		// check if player left
		if (other.CompareTag("Player"))
		{
			isOnPlatform = false;
		}
	}
	
	// reset platform if player is dying, reseting platform in this method, because when player is respawned transform doesnt work correctly anymore - strange..
	void OnEnable()
	{
		// Listening for player respawn lets a death put the platform back to its idle state.
		Messenger.AddListener(GlobalNames.Event.PLAYER_RESPAWN, OnDying);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener(GlobalNames.Event.PLAYER_RESPAWN, OnDying);
	}
	
	void OnDying()
	{
		// reset platform
		Reset();
	}
	
	void Update()
	{
		// Nothing happens until the player first steps on the platform.
		if (!isActive)
			return;
		
		// player on platform?
		if (isOnPlatform)
		{
			// reset animation
			mAnimation.Play("L8_platformColorStand");
			
			// add time to counter how long player is standing on platform
			onPlatformTimer += Time.deltaTime;
			
			// check if player is for too long on platform
			if (onPlatformTimer > timeToDisolve)
			{
				// disolve it
				StartCoroutine(Disolve());
			}
		}
		else
		{
			// platform is still intact at this point
			if (mTrigger.enabled == true)
			{
				// count time until reset
				resetTimer += Time.deltaTime;
				// The reset timer is never cleared when the player steps back on, so the time
				// spent off the platform adds up until Reset.
				if (resetTimer > resetTime)
				{
					// reset it
					Reset();
				}
			}
		}
	}
	
	// set back all values to standard values
	void Reset()
	{
		isActive = false;
		isOnPlatform = false;
		onPlatformTimer = 0;
		resetTimer = 0;
		
		// regenerate effect off platform
		mAnimation.Play("L8_platformColorRegeneration");
	}
	
	// enable platform
	void Enable()
	{
		mCollider.enabled = true;
		mTrigger.enabled = true;
		platform.renderer.enabled = true;
		
		// reset it
		Reset();
	}
	
	// disable platform
	void Disable()
	{
		// disolving animation
		mAnimation.Play("L8_platformColorCollapse");
		
		mCollider.enabled = false;
		mTrigger.enabled = false;
		isOnPlatform = false;
	}
	
	/// <summary>
	/// The platform stays gone for the collapse clip's length plus timeDisolved seconds, then is
	/// rebuilt.
	/// </summary>
	IEnumerator Disolve()
	{
		// disable platform
		Disable();
		
		// wait till animation is complete
		yield return new WaitForSeconds(mAnimation["L8_platformColorCollapse"].length);
		
		// stay disabled some more time..
		yield return new WaitForSeconds(timeDisolved);
		
		// enable platform
		Enable();
	}
}
