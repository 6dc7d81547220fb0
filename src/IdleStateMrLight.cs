/*
 * Idle state for mrLight, the state PlayerStateManager passes to FSM.Configure; only Enter acts,
 * cross-fading mrLight's animation to the idle clip over 0.3 seconds.
 */
using UnityEngine;

public class IdleStateMrLight : IdleState {



	public override void Init(PlayerStateManager master)
	{
		
	}
	
	public override void Enter(PlayerStateManager master)
	{
		master.mrLight.animation.CrossFade ("idle", 0.3f);
	}
	
	public override void Execute(PlayerStateManager master)
	{
		
	}
	
	public override void ExecuteFixed(PlayerStateManager master)
	{
		
		
	}
	
	public override void Exit(PlayerStateManager master)
	{
		
	}
	
	public override void ExecuteLate(PlayerStateManager master)
	{

	}
}
