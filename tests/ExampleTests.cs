using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Runs the example's level: the scene the start builds, stepped by the stand-in's loop.</summary>
public class ExampleTests
{
	[Fact]
	public void LevelStartsWithMrLightOnTheFloorAndFetchesHighscores()
	{
		HighscoreServer server = new HighscoreServer("YOUR_SECRET_KEY", 0);
		{
			string hash = string.Concat(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes("BOBL1Wald42.5YOUR_SECRET_KEY")).Select(b => b.ToString("x2")));
			new System.Net.Http.HttpClient().GetStringAsync("http://" + server.Url + "addscore.php?name=BOB&level=L1Wald&score=42.5&hash=" + hash).Wait();
			Program.Start(server, Path.GetTempFileName());
			Program.Feed("RightArrow 1"); // from the dark start into the spot light in time
			Engine.Run(2, Program.FrameTime);
			Player player = Player.Instance;
			Assert.True(player.isMrLight && Game.Instance.amountOfDeaths == 0);
			Assert.True(player.isGrounded);
			Assert.Equal(0, player.mrLight.transform.position.y, 1);
			Assert.Empty(Engine.Errors);
			Assert.True(Game.Instance.gotOnlineScore);
			ScoreEntry best = Game.Instance.highScores.highscores.level[0].scores[0];
			Assert.Equal("BOB", best.name);
			Assert.Equal(42.5, best.bestTime.TotalSeconds, 3);
		}
	}
}
