/// <summary>
/// Holds score entries for seven levels, three per level; LevelScores leaves each entry at its
/// default value.
/// </summary>
public class Scores {
    public LevelScores[] level;
    
    public Scores() {
        level = new LevelScores[7];
        for (int i = 0; i < 7; i++) {
            level[i] = new LevelScores(3);
        }
    }
}

public struct LevelScores {
    public ScoreEntry[] scores;  
    public LevelScores(int dimension) {
        scores = new ScoreEntry[dimension];
    }
}
