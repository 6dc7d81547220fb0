/*
 * Root of the player state hierarchy: binds State to PlayerStateManager and makes its six
 * callbacks abstract, so each player state receives the manager as its argument.
 */
using UnityEngine;

public abstract class PlayerBaseState : State<PlayerStateManager> {
	
	public abstract override void Init(PlayerStateManager master);
	
	public abstract override void Enter(PlayerStateManager master);
	
	public abstract override void Execute(PlayerStateManager master);
	
	public abstract override void ExecuteFixed(PlayerStateManager master);
	
	public abstract override void Exit(PlayerStateManager master);
	
	public abstract override void ExecuteLate(PlayerStateManager master);
}
