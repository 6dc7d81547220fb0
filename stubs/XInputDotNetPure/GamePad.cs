// Stand-in for XInputDotNetPure (gamepad state and rumble): a pad is connected only when the host
// connects one; SetVibration keeps the last motor values.
namespace XInputDotNetPure
{
	public enum PlayerIndex { One, Two, Three, Four }

	public struct GamePadState
	{
		public bool IsConnected { get; internal set; }
	}

	public static class GamePad
	{
		/// <summary>Host: whether a pad is plugged in.</summary>
		public static bool Connected;
		public static float LeftMotor, RightMotor;

		public static GamePadState GetState(PlayerIndex playerIndex) { return new GamePadState { IsConnected = Connected }; }
		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			LeftMotor = leftMotor;
			RightMotor = rightMotor;
		}
	}
}
