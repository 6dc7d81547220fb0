/*
 * Abstract base for airborne states under MovingState; the mrLight falling and jumping states and
 * the drShadow gluing and in-air states derive from it.
 */
using UnityEngine;

//move in the air (fall or jump)
public abstract class InAirMovingState : MovingState {
	public abstract override void Init(PlayerStateManager master);

	public abstract override void Enter(PlayerStateManager master);

	public abstract override void Execute(PlayerStateManager master);

	public abstract override void ExecuteFixed(PlayerStateManager master);

	public abstract override void Exit(PlayerStateManager master);

	public abstract override void ExecuteLate(PlayerStateManager master);

}
