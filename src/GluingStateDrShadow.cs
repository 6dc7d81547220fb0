/*
 * In-air state for drShadow that PlayerStateManager.Start creates without calling Init; each of
 * its six callback overrides has an empty body.
 */
using UnityEngine;

public class GluingStateDrShadow : InAirMovingState {

	public override void Init(PlayerStateManager master)
	{
		
	}
	
	public override void Enter(PlayerStateManager master)
	{
		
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
