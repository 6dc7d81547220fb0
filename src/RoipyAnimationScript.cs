using UnityEngine;

/// <summary>
/// Roipy plays falling and landing clips from its Rigidbody velocity, and a punch when a zone asks.
/// </summary>
public class RoipyAnimationScript : MonoBehaviour {
	
	public enum AnimationStateEnum { idle, punch, falling, landhit, beaten};

	public AnimationStateEnum animationStateEnum;
	private Rigidbody rigidBodyRoipy;
	private bool wasFalling;
	
	
	public float idleAnimationsSpeedModifier=1.0f;
	
	// Use this for initialization
	void Start () {

	rigidBodyRoipy = GetComponent<Rigidbody>();
	
		// Multiplies the speed set in the clip, so the modifier is relative, not absolute.
		animation["idle"].speed *= idleAnimationsSpeedModifier;
		animation["idle"].wrapMode = WrapMode.Loop;


	//punch animation settings
		animation["rap_punch"].layer = 2;
		animation["rap_punch"].wrapMode = WrapMode.Once;
	
	//falling animation settings
		animation["rap_fallin"].layer = 3;
		animation["rap_fallin"].wrapMode = WrapMode.Loop;

	//landhit animation settings
		animation["rap_landhit"].layer = 4;
		animation["rap_landhit"].wrapMode = WrapMode.Once;

	//beaten animation settings
		animation["rap_beaten"].layer = 5;
		animation["rap_beaten"].wrapMode = WrapMode.Loop;


	}
	
	//The Animations are performed in different layers, to allow cooler and more fluid animations:
	// 0:	looping background-animation
	// 2:	Animation when punching
	// 3:	Animation when falling
	// 4:	When a falling Roipy hits the ground
	// 5:	Ongoing beat-animation after Roipy hit ground
	
	
	
	// Update is called once per frame
	void Update () {
	
	if(rigidBodyRoipy.velocity.y < -1.0f){
			doFalling();
			wasFalling = true;
		
		}
	
		if(wasFalling)
		{
			// A landing counts once vertical speed recovers into the band from -1 up to 0.1 after
			// a fall.
			if(rigidBodyRoipy.velocity.y > -1.0f)
			{
				if(rigidBodyRoipy.velocity.y < 0.1f)
				{
					doLandHit();
					wasFalling = false;
				}
			}
		}
		
		// Runs every frame, so the state enum keeps re-requesting its clip; the queued clips from
		// doPunch and doLandHit layer on top.
		switch (animationStateEnum)
		{
			case AnimationStateEnum.punch: animation.CrossFade("rap_punch"); break;
			case AnimationStateEnum.falling: animation.CrossFade("rap_fallin"); break;
			case AnimationStateEnum.landhit: animation.CrossFade("rap_landhit"); break;
			case AnimationStateEnum.beaten: animation.CrossFade("rap_beaten"); break;
			
			case AnimationStateEnum.idle: animation.CrossFade("idle"); break;
			default : animation.CrossFade("idle"); break;
		}
	}
	
	public void doPunch(){
		animation.CrossFadeQueued("rap_punch");
	}
	
	public void doFalling(){
		// Falling stays the state until something else changes the enum; doLandHit only queues
		// clips.
		animationStateEnum = AnimationStateEnum.falling;
		
	}
	
	public void doLandHit(){
		animation.CrossFadeQueued("rap_landhit");
		animation.CrossFadeQueued("rap_beaten");
	}
	
	public void doBeaten(){
	animationStateEnum = AnimationStateEnum.beaten;
	}
}
