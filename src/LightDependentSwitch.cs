using UnityEngine;

/// <summary>
/// Lighpdependentswitch.
/// 
/// if a light is shining on the gameobject where this script is attached, it sets a switch and lets you know that it is on
/// </summary>

public class LightDependentSwitch : MonoBehaviour
{
	/// <summary>
	/// This list is filled once in Start, so lights created later are never checked.
	/// </summary>
	private Light[] lights;
	[HideInInspector]
	public bool Enabled;
	private Transform myTransform;
	public LayerMask mask;
	public Color outlineColor;
	public float outlineStrength = 0.01f;
	
	private Material ldsMaterial;
	
	void Awake ()
	{
		// pre-caching
		myTransform = transform;
	}
	
	void Start ()
	{
		lights = FindObjectsOfType (typeof(Light)) as Light[];
		Enabled = false;
		
		ldsMaterial = GetComponent<MeshRenderer>().material;
		
		// This overwrites the mask set in the Inspector, so only the "Env" layer can block light.
		mask = 1 << LayerMask.NameToLayer ("Env");
	}
	
	void Update ()
	{
		int visibilityCounter = 0;
		// Spot lights whose children include an enabled Light count when the switch lies inside
		// half of the spot angle and no Env geometry blocks the line between them.
		foreach (Light l in lights)
		{
			//only our mr. light counts as a laser!!
			if (l.type == LightType.Spot && l.GetComponentInChildren<Light>().enabled == true)
			{
				//vector of laser around Y axis
				Vector3 lvYaw = l.transform.forward;

				//if the angle between the light-forward-vector and the light-target-vector is less than spotangle/2
				if (l.spotAngle /2 > Vector3.Angle( myTransform.position - l.transform.position, lvYaw))
				{
					Debug.DrawLine (l.transform.position, myTransform.position, Color.white);
					
					//fire a hitcast and check if there is an environment object between the switch and the mr.light
					if (!Physics.Linecast(myTransform.position, l.transform.position, mask))
					{					
						//if the switch has been hit by a light
						visibilityCounter++;
					}
				}
			}
		}
		//if this counter is not 0, then that means the switch has been hit
		//enable it and do stuff
		if (visibilityCounter > 0)
		{
			// Material changes and sound events fire only on a state change, not every frame.
			if(!Enabled)
			{
				ldsMaterial.SetFloat("_Outline", outlineStrength);
				ldsMaterial.SetColor("_OutlineColor", outlineColor);	
				Fabric.EventManager.Instance.PostEvent("SFX_Misc_Lightswitch_Active",this.gameObject);
				Enabled = true;
			}
		}
		//otherwise do something other if the switch has not been hit
		else
		{
			if(Enabled)
			{
				ldsMaterial.SetFloat("_Outline", 0);
				Fabric.EventManager.Instance.PostEvent("SFX_Misc_Lightswitch_Inactive",this.gameObject);
				Enabled = false;
			}
		}
	}
}
