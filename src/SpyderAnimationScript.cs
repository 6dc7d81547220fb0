/*
 * Drives the spider's legacy animations from animationStateEnum: Update cross-fades to the current
 * state's clip every frame, while the do methods queue a one-shot clip and set the state that
 * follows it. danger waits until curious stops, and eatin waits until strike stops, so the
 * one-shot plays first. A strike on the player starts a timer that asks for a reset, and
 * TryToReset returns early while RoipyIsGettingEaten is set.
 */
using UnityEngine;

public class SpyderAnimationScript : MonoBehaviour {
	
	public enum AnimationStateEnum {idle, curious, danger, strike, eatin};

	public AnimationStateEnum animationStateEnum;

	float timeSincedoStrikeEatin;
	
	bool PlayerWasStriked;

	public bool RoipyIsGettingEaten;
	public GameObject HeartParticles;

	public float idleAnimationsSpeedModifier=1.0f;
	public float TimeUntilSpiderResetAfterDoEatin = 3.0f;
	
	// Use this for initialization
	void Start () {
	
	
		// Looping clips sit on layer 1, and the one-shots curious and strike sit on layer 2.
		animation["idle"].layer = 1;
		animation["idle"].speed *= idleAnimationsSpeedModifier;
		animation["idle"].wrapMode = WrapMode.Loop;
		

	//curious animation settings
		animation["curious"].layer = 2;
		animation["curious"].wrapMode = WrapMode.Once;

	//danger animation settings
		animation["danger"].layer = 1;
		animation["danger"].wrapMode = WrapMode.Loop;

	//strike animation settings
		animation["strike"].layer = 2;
		animation["strike"].wrapMode = WrapMode.Once;

	//eatin animation settings
		animation["eatin"].layer = 1;
		animation["eatin"].wrapMode = WrapMode.Loop;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		switch (animationStateEnum)
		{
			case AnimationStateEnum.curious: animation.CrossFade("curious"); break;
			case AnimationStateEnum.danger: if(!animation.IsPlaying("curious")) animation.CrossFade("danger"); break;
			case AnimationStateEnum.strike: animation.CrossFade("strike"); break;
			case AnimationStateEnum.eatin: if(!animation.IsPlaying("strike")) animation.CrossFade("eatin"); break;
			case AnimationStateEnum.idle: animation.CrossFade("idle"); break;
			default : animation.CrossFade("idle"); break;
		}
		
		
		if(RoipyIsGettingEaten){
			HeartParticles.particleEmitter.emit = true;		}
		
		// The timer runs only after doStrikeEatin(true); once it passes
		// TimeUntilSpiderResetAfterDoEatin, TryToReset is called every frame until it succeeds and
		// zeroes the timer.
		if(PlayerWasStriked)
			{
				timeSincedoStrikeEatin += Time.deltaTime;
			}
			if(timeSincedoStrikeEatin > TimeUntilSpiderResetAfterDoEatin)
			{
				TryToReset();			}
		
		
	}
	
	public void doCuriousDanger(){

		// Ignored while strike or eatin plays, so an approach cannot interrupt the attack.
		if(animation.IsPlaying("strike") || animation.IsPlaying("eatin"))
			return;
		
		animation.CrossFadeQueued("curious");
		animationStateEnum = AnimationStateEnum.danger;
		
	}
	
	
	public void doStrikeEatin(bool playerWasStriked){

	GetComponentInChildren<Light>().enabled = false;
		animation.CrossFadeQueued("strike");
		animationStateEnum = AnimationStateEnum.eatin;
		PlayerWasStriked = playerWasStriked;
	}
	
	public void TryToReset(){
		if(RoipyIsGettingEaten)
			return;
			
		GetComponentInChildren<Light>().enabled = true;
		animationStateEnum = AnimationStateEnum.idle;
		PlayerWasStriked = false;
		timeSincedoStrikeEatin = 0.0f;
		HeartParticles.particleEmitter.emit = false;
	}
}
