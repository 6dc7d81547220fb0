/// <summary>
/// Names shared across the game: the Messenger events, the camera states and the level scenes.
/// </summary>
public class GlobalNames
{
	public enum Event
	{
		CAMERASTATE_TO_TARGET,
		CAMERASTATE_TO_CHARACTER,
		CAMERASTATE_TO_STATIC,
		LIGHT_ENABLE,
		LIGHT_DISABLE,
		LIGHT_DESTROY,
		PLAYER_RESPAWN,
		MENU_ANIMATION_FADEIN_FINISHED,
		MENU_ANIMATION_FADEOUT_FINISHED
	}

	public enum CamState
	{
		Character,
		Static,
		Target
	}

	// Every constant here is listed as a scene button by LevelLoading.
	public class Level
	{
		public const string L1Wald = "L1Wald";
		public const string L2Wald = "L2Wald";
		public const string L3Wald = "L3Wald";
		public const string L5Wald = "L5Wald";
		public const string L6Fabrik = "L6Fabrik";
		public const string L8Fabrik = "L8Fabrik";
		public const string L8FabrikS2 = "L8FabrikS2";
	}
}
