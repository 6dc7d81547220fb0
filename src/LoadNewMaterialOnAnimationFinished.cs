/*
 * Swaps this object's renderer material to newMaterial the first frame the referenced object's
 * animation is not playing, which is right away if it never started; Start only logs missing
 * references.
 */
using UnityEngine;

public class LoadNewMaterialOnAnimationFinished : MonoBehaviour
{
	public GameObject objectWithTheTriggeringAnimation;
	public Material newMaterial;
	private bool materialWasChanged = false;
	
	void Start ()
	{
		if (objectWithTheTriggeringAnimation == null)
		{
			Debug.Log("objectWithTheTriggeringAnimation was not assigned in " + name);	
		}	
		
		if (newMaterial == null)
		{
			Debug.Log("newMaterial was not assigned in " + name);	
		}	
	}
	
	void Update ()
	{
		// materialWasChanged keeps the swap to a single time, so later stops of the animation
		// change nothing.
		if (!materialWasChanged && !objectWithTheTriggeringAnimation.animation.isPlaying)
		{
			renderer.material = newMaterial;
			
			materialWasChanged = true;
		}
		
	}
}
