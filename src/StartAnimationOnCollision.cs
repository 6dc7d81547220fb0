using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// combines / lists all animations of the given gameobjects array in the inspector
public class StartAnimationOnCollision : MonoBehaviour
{
	/// <summary>
	/// Each index i lines up with the entries at index i in animationNames, animationsWerePlaying
	/// and animationSpeeds.
	/// </summary>
	private ArrayList animationsToStart;

	[HideInInspector]
	public bool animationCanBeStarted = true;
	
	/// <summary>
	/// Only clips whose names start with this prefix are played or rewound.
	/// </summary>
	public string ANIMATION_PREFIX = "CollisionTriggerAnimation";
	
	public bool useCrossFadeInsteadOfPlay;
	public float CrossFadeLength = 0.3f;
		
	public GameObject[] objectsWithAnimation;

	private List<List<string>> animationNames = new List<List<string>>();
	private List<List<bool>> animationsWerePlaying = new List<List<bool>>();
	private List<List<float>> animationSpeeds = new List<List<float>>();
	
	void Start()
	{
		animationsToStart = new ArrayList();
		int firstCounter = 0;
		foreach (GameObject objectWithAnimation in objectsWithAnimation)
		{
			// check if animation is in gameobjects animation component
			if (objectWithAnimation != null && objectWithAnimation.GetComponent<Animation>() != null)
			{
				// temporary for accessing the animations
				Animation tempAnimation = objectWithAnimation.GetComponent<Animation>();
				animationsToStart.Insert(firstCounter, tempAnimation);

				List<string> tempNames = new List<string>();
				List<bool> tempIsPlaying = new List<bool>();
				List<float> tempSpeeds = new List<float>();

				foreach (AnimationState aS in tempAnimation)
				{
					if(aS.name.Length >= ANIMATION_PREFIX.Length && aS.name.Substring(0, ANIMATION_PREFIX.Length).CompareTo(ANIMATION_PREFIX) == 0)
					{
						tempNames.Add(aS.name);
						tempIsPlaying.Add(false);
						// The speed is stored so a later play can undo the negative speed set
						// while rewinding.
						tempSpeeds.Add(tempAnimation.animation[aS.name].speed);
					}
				}
				
				// One entry per object, also for an object without clips, so the lists keep step.
				animationNames.Insert(firstCounter, tempNames);
				animationsWerePlaying.Insert(firstCounter, tempIsPlaying);
				animationSpeeds.Insert(firstCounter, tempSpeeds);
				
				firstCounter++;
			}
			else
			{
				Debug.LogError("The GameObject " + gameObject.name + " with a startAnimationOnCollision script on it has a nulled gameObject on it or no animation Component, but size is " + objectsWithAnimation.Length);
			}
			
		}
		
		if (animationsToStart.Count == 0)
		{
			Debug.Log("no animations found on objects, array is empty and no animations will play triggered by " + gameObject.name);
		}
	}

	void OnTriggerStay (Collider other)
	{
		// Locks out restarting until the rewind sets it back to true.
		if (!animationCanBeStarted)
			return;
		
		if (other.CompareTag("Player"))
		{
			if (animationsToStart.Count > 0)
			{
				for (int i = 0; i < animationsToStart.Count; ++i)
				{
					Animation currAnimationFromAnimationsList = animationsToStart[i] as Animation;
					
					for (int j = 0; j < animationNames[i].Count; ++j)
					{
						string nameOfAnimation = animationNames[i][j];
						currAnimationFromAnimationsList[nameOfAnimation].speed = animationSpeeds[i][j];
						// Setting the time to 0 restarts each clip from the beginning even if it
						// was paused partway.
						currAnimationFromAnimationsList[nameOfAnimation].time = 0;
						if(useCrossFadeInsteadOfPlay)
						{
							currAnimationFromAnimationsList.CrossFade(nameOfAnimation, CrossFadeLength);
						}
						else
						{
							// Blend leaves the object's other prefixed clips playing; Play would stop them.
							currAnimationFromAnimationsList.Blend(nameOfAnimation);
						}
						animationsWerePlaying[i][j] = true;
						animationCanBeStarted = false;
					}
				}
			}
		}
	}
	
	public void resetAnimation (bool fastMode)
	{
		// setting it to false? this is weard - hack
		animationCanBeStarted = false;
		
		if (animationsToStart.Count > 0)
		{
			StartCoroutine(rewindAnimation (fastMode));
		}
	}
	
	private IEnumerator rewindAnimation(bool fastMode)
	{
		for (int mainCounter = 0; mainCounter < animationsToStart.Count; ++mainCounter)
		{
			// get the animation component from each animation in the list
			Animation mAnimation = animationsToStart[mainCounter] as Animation;
			for (int subCounter = 0; subCounter < animationNames[mainCounter].Count; ++subCounter)
			{
				// get the different string names from the list
				string nameOfAnimation = animationNames[mainCounter][subCounter];
				
				// if the animation was playing, then play it now
				if (animationsWerePlaying[mainCounter][subCounter])
				{
					// The wrap mode is saved so it can be restored after the forced Once.
					WrapMode animationWrapMode = mAnimation[nameOfAnimation].wrapMode;
					float animationTime;
					// A time of 0 means the clip ended, so the rewind starts from its full length.
					if (mAnimation[nameOfAnimation].time == 0)
					{
						animationTime = mAnimation[nameOfAnimation].length;
					}
					else
					{
						animationTime = mAnimation[nameOfAnimation].time;
					}
					
					mAnimation.Stop (nameOfAnimation);
	                mAnimation[nameOfAnimation].wrapMode = WrapMode.Once;
					
					if (fastMode)
					{
						// hack - but works really well..
						// reverse the animation
						mAnimation[nameOfAnimation].speed = -1000;
					}
					else
					{						
						// go from the end of the animation to the beginning
						mAnimation[nameOfAnimation].time = animationTime;
						// reverse the animation
		                mAnimation[nameOfAnimation].speed = -2f;
					}
					
					
					if (useCrossFadeInsteadOfPlay)
					{
						mAnimation.CrossFade(nameOfAnimation, CrossFadeLength);	
					}
					else
					{
					    mAnimation.Blend(nameOfAnimation);
					}
					
					if (fastMode)
					{
						yield return new WaitForSeconds(0.2f);
					}
					else
					{
						// At speed -2 the rewind takes half the clip time. For example, a 4 s clip
						// takes 2 s.
						yield return new WaitForSeconds(animationTime/2.0f);
					}
						
					mAnimation.Stop (nameOfAnimation);
	                mAnimation[nameOfAnimation].time = 0;
	                mAnimation[nameOfAnimation].wrapMode = animationWrapMode;
					
					animationsWerePlaying[mainCounter][subCounter] = false;
				}
			}
		}
		// Clips are rewound one after another, so this is reached only after all of them have
		// finished.
		animationCanBeStarted = true;
		yield return 0;
	}
}
