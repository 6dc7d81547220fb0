/*
 * Finds the shadow character's parts when it wakes: the movement, input and animation scripts, the
 * head and foot transforms, the model, its materials and its particle emitter. References set in
 * the inspector are kept, and empty ones are looked up by scene object name or child name, with
 * failures logged. activate and deactivate switch the character and its separate model on and off
 * together.
 */
using UnityEngine;

[AddComponentMenu("Game/Player/DrShadow/Shadow")]
[RequireComponent(typeof (Shadowmovement))]
[RequireComponent(typeof (Shadowinput))]
public class Shadow : MonoBehaviour {
	#region vars
	//components
		[HideInInspector] public Shadowmovement Movement;
		[HideInInspector] public PlayerAnimationShadow Animation;
		[HideInInspector] public Shadowinput Input;
		[HideInInspector] public Transform Transform;
		
		//Material
		[HideInInspector] public Material shadowRoboMaterialLegs;
		[HideInInspector] public Material shadowRoboMaterialArms;
		[HideInInspector] public Material shadowRoboMaterialBody;
		[HideInInspector] public Material shadowShadowMaterial;
		
		//particles
		[HideInInspector] public ParticleEmitter particleEmitterDrShadowA;

		public Transform Head, Foot;
		public GameObject ShadowModel;
		#endregion
	void Awake()
	{
		// Cached first because the Head and Foot lookups search its children.
		Transform = transform;
		
		// ShadowModel has to be resolved before the material lookups at the end of Awake, which
		// search its children.
		if(ShadowModel==null)
		{
			ShadowModel=GameObject.Find("DrShadowModel");
			
			if(ShadowModel==null)
			{
				Debug.Log("ShadowModel not asigned");
			}
		}
		
		if(Movement==null)
		{
			Movement=GameObject.Find("Shadow").GetComponent<Shadowmovement>();

			if(Movement==null)
			{
				Debug.Log("Cant find Shadowmovement Script");
			}
		}

		if(Animation==null)
		{
			Animation=GameObject.Find("DrShadowModel").GetComponent<PlayerAnimationShadow>();

			if(Animation==null)
			{
				Debug.Log("Shadow.cs: Animation not found");
			}
		}


		if(Input==null)
		{
			Input=GameObject.Find("Shadow").GetComponent<Shadowinput>();
			
			if(Input==null)
			{
				Debug.Log("Cant find Shadowinput Script");
			}
		}
				
		if(Head==null)
		{
			Head=Transform.FindChild("Head");

			if(Head==null)
			{
				Debug.Log("Shadow: Head isnt assigned");
			}
		}
		
		if(Foot==null)
		{
			Foot=Transform.FindChild("Foot");
			
			if(Foot==null)
			{
				Debug.Log("Shadow: Foot isnt assigned");
			}
		}
		
		
		if(shadowRoboMaterialLegs==null)
		{
			// Renderer.materials returns per-renderer material instances; slots 0, 1 and 2 of the
			// robo mesh are taken as legs, arms and body.
			shadowRoboMaterialLegs=ShadowModel.transform.FindChild("shadow_robo").GetComponent<SkinnedMeshRenderer>().materials[0];
		}
		
		if(shadowRoboMaterialArms==null)
		{
			shadowRoboMaterialArms=ShadowModel.transform.FindChild("shadow_robo").GetComponent<SkinnedMeshRenderer>().materials[1];
		}
		
		if(shadowRoboMaterialBody==null)
		{
			shadowRoboMaterialBody=ShadowModel.transform.FindChild("shadow_robo").GetComponent<SkinnedMeshRenderer>().materials[2];
		}
		
		if(shadowShadowMaterial==null)
		{
			shadowShadowMaterial=ShadowModel.transform.FindChild("shadow_shadow").GetComponent<SkinnedMeshRenderer>().material;
		}
		
		if(particleEmitterDrShadowA==null)
		{
			particleEmitterDrShadowA=transform.FindChild("Particles_Shadow").GetComponent<ParticleEmitter>();
		}
	}

	public void activate()
	{
		gameObject.SetActiveRecursively(true);
		ShadowModel.SetActiveRecursively(true);
		// Clearing the glue and ground state makes the reactivated shadow start airborne, so the
		// ground and glue checks must find the surface again.
		Movement.m_isGlueing = false;
		Movement.m_isGrounded = false;
		Movement.resetActivePlatform();
	}

	public void deactivate()
	{
		gameObject.SetActiveRecursively(false);
		ShadowModel.SetActiveRecursively(false);
	}
}
