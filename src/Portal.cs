/*
 * Moves any collider tagged "move" that enters this box trigger onto the target's position; Awake
 * turns the collider into a trigger if needed.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Portal : MonoBehaviour
{
	public Transform target;
	
	Transform m_Transform;
	BoxCollider m_boxCollider;
	
	void Awake()
	{
		m_Transform = transform;
		
		m_boxCollider = (BoxCollider)collider;
		if (m_boxCollider == null)
		{
			Debug.LogError("no boxcollider");	
		}
		if (!m_boxCollider.isTrigger)
		{
			Debug.Log("Portal was no Trigger");
			m_boxCollider.isTrigger = true;	
		}
		if (target == null)
		{
			Debug.LogError("no target assigned");	
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// LinearMovePlatform tags itself "move" in Awake, so its platforms are what get carried.
		if (!other.CompareTag("move"))
			return;
		
		other.transform.position = target.position;
	}
	
	void OnDrawGizmos()
	{
		if (target != null)
			Gizmos.DrawSphere(target.position, 1f);
		// These fields are set only in Awake, so in edit mode they can be null and just the target
		// sphere is drawn.
		if (m_Transform != null && m_boxCollider != null)
		{
			Gizmos.DrawCube(m_Transform.position, m_boxCollider.size);
		}
	}
}
