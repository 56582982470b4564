/// <summary>
/// State of the level: playing until GameManager's Win or Lose runs.
/// </summary>
public enum GameState {
    playing,
    win,
    lose
}
