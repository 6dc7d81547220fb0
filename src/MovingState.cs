/*
 * Abstract layer between PlayerBaseState and the ground and in-air moving states; it adds no
 * members but redeclares the six PlayerStateManager callbacks abstract so subclasses must override
 * them.
 */
using UnityEngine;

//every state in witch the players moves
public abstract class MovingState : PlayerBaseState {
	
	public abstract override void Init(PlayerStateManager master);

	public abstract override void Enter(PlayerStateManager master);

	public abstract override void Execute(PlayerStateManager master);

	public abstract override void ExecuteFixed(PlayerStateManager master);

	public abstract override void Exit(PlayerStateManager master);

	public abstract override void ExecuteLate(PlayerStateManager master);

}
