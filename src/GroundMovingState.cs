using UnityEngine;

//move on Ground (walk or run) (just abstract so far)
public abstract class GroundMovingState : MovingState {
	public abstract override void Init(PlayerStateManager master);

	public abstract override void Enter(PlayerStateManager master);

	public abstract override void Execute(PlayerStateManager master);

	public abstract override void ExecuteFixed(PlayerStateManager master);

	public abstract override void Exit(PlayerStateManager master);

	public abstract override void ExecuteLate(PlayerStateManager master);

}
