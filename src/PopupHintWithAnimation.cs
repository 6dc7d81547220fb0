using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Fabric;

/// <summary>
/// Plays hint animations after the player has stayed in the zone for a set time. Each hint plays
/// only once.
/// </summary>
public class PopupHintWithAnimation : MonoBehaviour {
	
	
	//some bools to store the state of the zone and to check if the player can activate this animation
	
	private bool isJoystickConnected;
	private bool enteredZone;
	private bool hintIsShown;
	private float timeInZone;
	
	//public fields, to be changed via the editor
	
	public GameObject[] objectsWithHintAnimations;
	private ArrayList triggerableAnimations;
	public float timeUntilHintPopsUp = 10f;
	public string KEY_ANIMATION_PREFIX = "keyBoardHint";
	public string JOY_ANIMATION_PREFIX = "JoyHint";
	
	private  List<List<string>> animationNames = new List<List<string>>();
	private List<List<bool>> animationsWerePlaying = new List<List<bool>>();
	
	// Use this for initialization
	void Start () 
	{
		triggerableAnimations = new ArrayList ();
		// The check runs once at Start, so a pad plugged in later does not change the hint set.
		foreach (String joystickName in Input.GetJoystickNames())
		{
			if (joystickName.Length > 0)
			{
				isJoystickConnected = true;
			}
	
		}
		
		// i only counts valid objects, so the list indexes skip null or unanimated entries.
		int i =0;
		foreach(GameObject objectWithAnimation in objectsWithHintAnimations) 
		{
			if(objectWithAnimation != null && objectWithAnimation.GetComponent<Animation>())
			{
				Animation anim = objectWithAnimation.GetComponent<Animation>();
				
				triggerableAnimations.Insert(i,anim);
				
				List<string> tempAnimationNames = new List<string>();
				List<bool> tempAnimationsWerePlaying = new List <bool>();
				foreach(AnimationState state in anim)
				{
					
				
					// Keeps only clips whose names start with the prefix for the current input
					// device.
					if(state.name.Length >=(isJoystickConnected?JOY_ANIMATION_PREFIX.Length:KEY_ANIMATION_PREFIX.Length))
					{
						if(state.name.Substring(0,(isJoystickConnected?JOY_ANIMATION_PREFIX.Length:KEY_ANIMATION_PREFIX.Length))
						   .CompareTo((isJoystickConnected?JOY_ANIMATION_PREFIX:KEY_ANIMATION_PREFIX)) == 0)
						{
						
						tempAnimationNames.Add(state.name);
						
						tempAnimationsWerePlaying.Add(false);
						}
					}
				
				}
				
				animationNames.Insert(i,tempAnimationNames);
				
				animationsWerePlaying.Insert(i,tempAnimationsWerePlaying);
			
				i++;
			}
			else
			{
				
				Debug.Log("The GameObject "+gameObject.name+" with a switch script on it has a nulled gameObject on it or no animation Component, but size is "+objectsWithHintAnimations.Length);
			}
		}
		
		
	}
	
	/// <summary>
	/// Plays every collected clip from the start in one frame. The yield only makes this a
	/// coroutine.
	/// </summary>
	IEnumerator popUpHintWithAnimation()
	{
		int counter = 0;
		
		while(counter <triggerableAnimations.Count)
		{
			Animation mAnimation = triggerableAnimations[counter] as Animation;
			
			int counter2 = 0;
			while(counter2 < animationNames[counter].Count)
			{
				
				String nameOfAnimation = animationNames[counter][counter2];
				//We have now an animation to check and also note, that it was playing
				animationsWerePlaying[counter][counter2] = true;
				//Play the animation
				mAnimation.animation[nameOfAnimation].time = 0;
				mAnimation.animation[nameOfAnimation].speed = 1f;
				mAnimation.animation.Play(nameOfAnimation);
				
				counter2 ++ ;
			}
		
			counter ++;
		}
		yield return 0;
	}
	
	void Update () 
	{


			
		
		//Check if we are in the zone and the animation should pop up:
		
		//0) See, if it is in the zone right now,
		// if yes, see if the hint was not already shown  
		
		
		if(enteredZone && !hintIsShown && timeInZone+timeUntilHintPopsUp < Time.time)
		{
			
			hintIsShown = true;
			StartCoroutine(popUpHintWithAnimation());
			
			
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		
		 // The entry time is recorded only on the first entry before the hint is shown.
		 if (other.gameObject.CompareTag("Player") && !enteredZone && !hintIsShown)
		 {
		 	timeInZone = Time.time;
			enteredZone = true;
		 }
		
		
		
	}
	
	void OnTriggerExit(Collider other)
	{
		
		
		
		 // After the hint is shown, leaving no longer resets anything.
		 if (other.gameObject.CompareTag("Player") && enteredZone && !hintIsShown)
		 {
		  	
			enteredZone = false;
		 }
		
		
		
	}
	





}
