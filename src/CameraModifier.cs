using UnityEngine;

[AddComponentMenu("Game/Camera/CameraModifier")] 
public class CameraModifier : MonoBehaviour {
	private RenderingSettings renderSettings;
	private CameraSettings cameraSettings;

	public bool bZPosition;
	public float zPosition;

	public bool bHeight;
	public float height;

	public bool bXDisplacement;
	public float xDisplacement;
	
	public bool changeFogColor;
	public Color FogColor;
	
	public bool changeFogStart;
	public float LinearFogStart;
	
	public bool changeFogEnd;
	public float LinearFogEnd;

	public float time;

	private static int activeModifier = 0; //is needed to track how many modifiers the player is in
	
	private void Awake ()
	{
		// Every modifier's Awake zeroes the shared static count, so counting starts from zero when
		// the scene loads.
		activeModifier = 0;			
		renderSettings = Singleton<Game>.Instance.Settings.renderSettings;
		cameraSettings = Singleton<Game>.Instance.Settings.cameraSettings;
	}


	private void OnTriggerEnter ( Collider other  )
	{
		// Entries while the player is dying are neither applied nor counted. Exits in that state
		// are skipped the same way.
		if( !other.CompareTag ( "Player" ) || Singleton<Player>.Instance.isDying )
		{
			return;
		}

		//every time a player and a modifier boxcollider interact, activeModifier is incremented by one

		changeOffset();
		activeModifier++;
	}

	public void changeOffset(){
		// Starts from the pending target offset, so axes this modifier leaves unset keep their
		// current target values.
		Vector3 newOffset = Singleton<GameCamera>.Instance.newCameraOffset;
		
		if( bZPosition )
		{
			newOffset.z = zPosition;
		}
		
		if( bHeight )
		{
			newOffset.y = height;
		}

		if (bXDisplacement){
			newOffset.x = xDisplacement;

		}
		// time is the change duration in seconds and is stored as its inverse. For example, time 2
		// gives a rate of 0.5.
		Singleton<GameCamera>.Instance.timespanOfCameraOffsetChange = 1f/time;
		Singleton<GameCamera>.Instance.changeOffset( newOffset );

		if( changeFogColor )
		{
			RenderSettings.fogColor = FogColor;
		}
		if( changeFogStart )
		{
			RenderSettings.fogStartDistance = LinearFogStart;	
		}
		if( changeFogEnd )
		{
			RenderSettings.fogEndDistance = LinearFogEnd;	
		}
	}

	private void OnTriggerExit ( Collider other  )
	{
		if( !other.CompareTag ( "Player" ) || Singleton<Player>.Instance.isDying)
		{
			return;
		}

		//every time a player leaves the boxcollider, activate modifier is decremented 
		//only when a player leaves the last boxcollider (== falls back to zero) the camera gets resetted
		if ((--activeModifier) > 0) return;
		
		// The count reached zero, so the default offset comes back. Fog is restored only for
		// properties flagged on the modifier the player left last.
		Singleton<GameCamera>.Instance.changeOffset( cameraSettings.cameraOffset );


		if( changeFogColor )
		{
			RenderSettings.fogColor = renderSettings.FogColor;
		}
		
		if( changeFogStart )
		{
			RenderSettings.fogStartDistance = renderSettings.LinearFogStart;	
		}
		
		if( changeFogEnd )
		{
			RenderSettings.fogEndDistance = renderSettings.LinearFogEnd;	
		}
	}
}
