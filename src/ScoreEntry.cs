/// <summary>
/// One online highscore: who and how fast. A struct, so the score tables are filled in place.
/// </summary>
public struct ScoreEntry {
    public string name;
    public System.TimeSpan bestTime;
}
