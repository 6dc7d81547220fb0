/*
 * Plays a landing sound and tracks the surface type under the shadow's feet trigger. When the
 * trigger enters a collider while the shadow is airborne, it posts a landing event chosen by the
 * stored material type. It then updates that type by matching the collider's physic material name
 * against the five assigned materials.
 */
using UnityEngine;
using Fabric;

public class ShadowGrounded : MonoBehaviour {
	#region variables
	private Shadowmovement m_movement;
	//sound
		private SoundTriggerShadow soundTriggerShadow;
	
	//physic material
		public PhysicMaterial woodMaterial;
		public PhysicMaterial weedsMaterial;
		public PhysicMaterial stoneMaterial;
		public PhysicMaterial metalMaterial;
		public PhysicMaterial mudMaterial;
	#endregion

		private PhysicMaterial lastOccurred;

	#region unity
	void Awake()
	{
		soundTriggerShadow=Singleton<Player>.Instance.drShadow.ShadowModel.GetComponent<SoundTriggerShadow>();
	}
	
	// Use this for initialization
	void Start () {
		if(null == m_movement) m_movement = transform.parent.GetComponent<Shadowmovement>();
		if(null == m_movement) print("ShadowGroundedScript need a parent with Shadowmovement");

		lastOccurred = null;
	}

	//check if and on what material the player stands
	void OnTriggerEnter(Collider other)
	{
		// The sound uses the type stored before this contact, and the update below applies to the
		// next landing; types outside 1 to 5 post nothing.
		if(m_movement.m_isGrounded == false){
			switch(soundTriggerShadow.materialType)
			{
				case 1:
					EventManager.Instance.PostEvent("SFX_Steps_Wood_Land", this.gameObject);
					break;
				case 2:
					EventManager.Instance.PostEvent("SFX_Steps_Weeds_Land", this.gameObject);
					break;
				case 3:
					EventManager.Instance.PostEvent("SFX_Steps_Stone_Land", this.gameObject);
					break;
				case 4:
					EventManager.Instance.PostEvent("SFX_Steps_Metal_Land", this.gameObject);
					break;
				case 5:
					EventManager.Instance.PostEvent("SFX_Steps_Mud_Land", this.gameObject);
					break;
			}
		}

		// lastOccurred skips matching the same material again. A default material returns early
		// without being stored, and a material that matches none is stored but leaves the type
		// unchanged.
		if(other.material != lastOccurred){
			if(other.material.name == "Default (Instance)")
				return;

			lastOccurred = other.material;
			// Collider.material returns an instance named after its source plus " (Instance)", so
			// the names are compared with that suffix.
			if(other.material.name == woodMaterial.name+" (Instance)"){
				soundTriggerShadow.materialType = 1;
			}
			else if(other.material.name == weedsMaterial.name+" (Instance)"){
				soundTriggerShadow.materialType = 2;
			}
			else if(other.material.name == stoneMaterial.name+" (Instance)"){
				soundTriggerShadow.materialType = 3;
			}
			else if(other.material.name == metalMaterial.name+" (Instance)"){
				soundTriggerShadow.materialType = 4;
			}
			else if(other.material.name == mudMaterial.name+" (Instance)"){
				soundTriggerShadow.materialType = 5;
			}
		}
	}
	#endregion
}
