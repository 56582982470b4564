/// <summary>
/// The player's progress. LevelCurrent and GameMode are chosen before a level starts; the rest is
/// saved by GameManager.
/// </summary>
[System.Serializable]
public class PlayerInfo {
    public int XP;
    public int PLEVEL;
    public int LevelCurrent;
    public int GameMode;  // 0 - story; any other - free play
    public int allyAmount;
    public int childAmount;
    public int PENERGY;
}
