/*
 * Idle state for drShadow; only Enter does work, cross-fading the drShadow object's animation to
 * the clip named idle over 0.3 seconds, and the other callbacks are empty.
 */
using UnityEngine;

public class IdleStateDrShadow : IdleState {

	
	public override void Init(PlayerStateManager master)
	{
		
	}
	
	public override void Enter(PlayerStateManager master)
	{
		master.drShadow.animation.CrossFade ("idle", 0.3f);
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
