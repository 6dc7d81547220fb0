using UnityEngine;

[RequireComponent( typeof( Collider ) )] 
public class ChangeCameraStateTrigger : MonoBehaviour {

	public GlobalNames.CamState type; // type of CameraState which can be TARGET, STATIC or CHARACTER
	public bool setOffset; //decide if you want to change the cameraoffset
	public Transform target; //only needed if type is TARGET
	public Vector3 cameraOffset = Vector3.zero; //if setOffset is set - this offset is applied

	private void Awake ()
	{
		// Forced to be a trigger so OnTriggerEnter fires instead of the object acting as a solid
		// collider.
		if( !collider.isTrigger )
		{
			collider.isTrigger = true;
		}

		// A Target state without a target is only logged. Entering would still send a null target.
		if( type == GlobalNames.CamState.Target && target == null )
		{
			Debug.LogError( "No target assigned" );
		}
	}

	private void OnTriggerEnter ( Collider other  )
	{
		//if player enters the collider the switch is used to determine which camera state is used
		if( !other.CompareTag ( "Player" ) )
		{
			return;
		}

		switch( type )
		{
		case GlobalNames.CamState.Target:
			Messenger<Transform>.Invoke( GlobalNames.Event.CAMERASTATE_TO_TARGET, target );
			break;
		case GlobalNames.CamState.Static:
			Messenger.Invoke( GlobalNames.Event.CAMERASTATE_TO_STATIC);
			break;
		case GlobalNames.CamState.Character:
			Messenger.Invoke( GlobalNames.Event.CAMERASTATE_TO_CHARACTER );
			break;	
		}

		//change offset if neccessary.
		if( setOffset )
		{
			Singleton<GameCamera>.Instance.changeOffset( cameraOffset );
		}
	}

	private void OnTriggerExit (  )
	{
		//do nothing
	}
}
