/// <summary>
/// One online highscore: who and how fast. A struct, so the score tables are filled in place.
/// An entry the server did not fill has a blank three-glyph name, as the level select draws it.
/// </summary>
public struct ScoreEntry {
    string filledName;
    public string name { get { return filledName ?? "   "; } set { filledName = value; } }
    public System.TimeSpan bestTime;
}
