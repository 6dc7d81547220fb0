using UnityEngine;

public class MrLight : MonoBehaviour {
	
	//GameObjects and Script-Components
	public PlayerControllerMrLight	Movement;				//script containing movement informations
	public Transform				Transform;				//transform component
	public Transform				Head;					//headobject
	public Transform				Foot;					//footobject
	
	//Material and Particle Emitter
	[HideInInspector]	public Material				lightMaterialHead;	//reference to head material
	[HideInInspector]	public Material				lightMaterialBody;	//reference to body material
	[HideInInspector]	public ParticleEmitter		particleEmitterMrLightA;
	
	/// <summary>
	/// Fields left empty in the inspector are filled from children by name.
	/// </summary>
	void Awake() {
		//--------------------------------------------------------------
		//references to components and objects
		//--------------------------------------------------------------
		if (Transform == null)								//Check if transform is handled in inspector
			Transform = transform;							//assigns trasnform if not
		if (Movement == null){								//Check if movement is handled in inspector
			Movement = GetComponent<PlayerControllerMrLight>();//assigns movement component if not
			if ( Movement == null) Debug.LogWarning("PlayercontrollerMrLight not assigned" );
			//displays error message
		}
		if ( Head == null){									//Check if head is handled in inspector
			Head = transform.FindChild("Head");				//assigns head object if not
			if ( Head == null) Debug.Log("Light has no head" );		
			//Debug message if no head is found
		} 
		
		if ( Foot == null){									//Check if feat is handled in inspector
			Foot = transform.FindChild("Foot");				//assigns foot object if not
			if ( Foot == null) Debug.LogWarning("MrLight has no foot" );	
			//Warning message if no foot is found
		}
		
		if(lightMaterialBody == null){						//Check if bodymaterial is handled in inspector
			// Material slot 0 of the body mesh is the body and slot 1 the head; missing children
			// throw here instead of logging.
			lightMaterialBody = transform.FindChild("geometry_grp").FindChild("Light_msh").GetComponent<SkinnedMeshRenderer>().materials[0];//assigns it if not
		}
		if(lightMaterialHead == null){						//Check if headmaterial is handled in inspector
			lightMaterialHead = transform.FindChild("geometry_grp").FindChild("Light_msh").GetComponent<SkinnedMeshRenderer>().materials[1];//assigns it if not
		}
		if(particleEmitterMrLightA == null){				//Check if particle emitterA is handled in inspector
			particleEmitterMrLightA =  transform.FindChild("Particles_Light_A").GetComponent<ParticleEmitter>();//assigns it if not
		}
	}
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
}
