/*
 * Lets the airborne shadow stick to a surface it touches through its sphere trigger. On contact it
 * marks the movement as glueing, spends the glue charge and stops the body. It then finds the
 * surface normal by casting rays around the sphere centre, and the same pass snaps the shadow onto
 * ground found just below it.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[AddComponentMenu("Game/Player/DrShadow/ShadowGlue")]
public class ShadowGlue : MonoBehaviour {
	public Shadowmovement m_movement;
	public int amountOfRaycasts = 8;
	public Vector3 up;
	public float radius;
		
	private Transform m_Transform;
	private SphereCollider m_Collider;
		
	private bool grounding;
	private RaycastHit rayHit;
	private Vector3 nearestUp;
	private Vector3 direction;
	private Vector3 castposition;

	[HideInInspector]
	public Vector3 upVector;
	private bool rayCastHits = false;
	private float pace, angle, nearestDistance;
	private LayerMask movementMask;

	
	void Awake()
	{
		//get mask
		movementMask = 1 << LayerMask.NameToLayer("Env");
		// Rays only see the Env layer plus one more named layer, and & 31 keeps the shift count
		// within an int's 32 bits.
		movementMask = movementMask | 1 << (LayerMask.NameToLayer("Ignore Lightcasts") & 31);
	}
	
	void Start()
	{
		m_Transform = transform;
		m_Collider = (SphereCollider)collider;
		m_movement = transform.parent.GetComponent<Shadowmovement>();
		radius = ((SphereCollider)collider).radius;
	}

	void OnTriggerStay (Collider other)
	{
		// Gluing only starts in the air, with a glue charge left, against a non-trigger collider,
		// and when not already glued.
		if(m_movement.m_isGrounded || !m_movement.m_glueIsAvailable || other.isTrigger || m_movement.m_isGlueing)
			return;
		
		// The platform the shadow is currently riding cannot start a glue.
		if(m_movement.activePlatformInstanceID==other.GetInstanceID())
			return;
		
		m_movement.m_isGlueing = true;
		upVector =  GetUpVector();
		m_movement.m_glueIsAvailable = false;
		m_movement.m_rigidbody.velocity = Vector3.zero;	
	}
	
	public Vector3 GetUpVector ()
	{
		nearestUp = Vector3.up;
		direction = Vector3.zero;
		rayCastHits = false;
		nearestDistance = radius;
		// Rays are spread evenly around a full circle in the XY plane; with 8 rays they are 45
		// degrees apart, and angle 0 points straight up.
		pace = Mathf.PI*2/amountOfRaycasts;
		angle = 0;
		castposition = m_Transform.position + m_Transform.rotation * m_Collider.center;
		for(int i=0;i<amountOfRaycasts;i++){
				angle = i*pace;
				direction.x = Mathf.Sin(angle);
				direction.y = Mathf.Cos(angle);
                
				Debug.DrawRay(castposition,direction*radius,Color.cyan);
				// Rays reach 1.5 times the radius, but nearestDistance starts at the radius, so a
				// hit beyond the radius counts as a hit while still returning Vector3.up.
				if(Physics.Raycast(castposition, direction, out rayHit, radius*1.5f, movementMask))
				{
					if(!rayHit.collider.isTrigger)
					{
						rayCastHits = true;
						if(nearestDistance  > rayHit.distance)
						{
							nearestDistance = rayHit.distance;
							nearestUp = rayHit.normal;
						}
					}
				}
		}	
		
		// This replaces the true set by OnTriggerStay, so glueing ends when no ray hit a solid
		// collider.
		m_movement.m_isGlueing = rayCastHits;
				
		Debug.DrawRay(m_Transform.position, -m_Transform.up, Color.white);
		// The ray starts one unit above along the shadow's up and reaches 1.2 units, so ground
		// within 0.2 below the position grounds the shadow and snaps it onto the hit point.
		rayCastHits = Physics.Raycast(m_Transform.position+m_Transform.up, -m_Transform.up, out rayHit, 1.2f, movementMask);
		if(rayCastHits)
		{
			if(!rayHit.collider.isTrigger)
			{
				m_movement.m_isGrounded = true;
				m_movement.playerAnimationDrShadow.DidLand(false); 
				m_movement.m_Transform.position = rayHit.point;
			}
		}
		
		return nearestUp;
	}
}
