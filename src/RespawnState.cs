using UnityEngine;

/// <summary>
/// Keeps all six hooks abstract, so each character has to supply its own respawn state.
/// </summary>
public abstract class RespawnState : PlayerBaseState {

	public abstract override void Init(PlayerStateManager master);
	
	public abstract override void Enter(PlayerStateManager master);

	public abstract override void Execute(PlayerStateManager master);

	public abstract override void ExecuteFixed(PlayerStateManager master);

	public abstract override void Exit(PlayerStateManager master);

	public abstract override void ExecuteLate(PlayerStateManager master);

}
