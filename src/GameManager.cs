using UnityEngine;

/// <summary>
/// Sits on the same GameObject as PlayerController. Holds the player's progress, the joystick and
/// the game state, and keeps the progress in PlayerPrefs.
/// </summary>
public class GameManager : MonoBehaviour {
    public static GameManager Instance;

    public PlayerInfo playerInfo = new PlayerInfo();
    public Vector2 JoyPos;
    public GameState gameState = GameState.playing;

    void Awake() {
        Instance = this;
    }

    public void LoadPlayerData() {
        playerInfo.XP = PlayerPrefs.GetInt("XP");
        playerInfo.PLEVEL = PlayerPrefs.GetInt("PLEVEL");
        playerInfo.allyAmount = PlayerPrefs.GetInt("allyAmount");
        playerInfo.childAmount = PlayerPrefs.GetInt("childAmount");
        playerInfo.PENERGY = PlayerPrefs.GetInt("PENERGY");
    }

    void SavePlayerData() {
        PlayerPrefs.SetInt("XP", playerInfo.XP);
        PlayerPrefs.SetInt("PLEVEL", playerInfo.PLEVEL);
        PlayerPrefs.SetInt("allyAmount", playerInfo.allyAmount);
        PlayerPrefs.SetInt("childAmount", playerInfo.childAmount);
        PlayerPrefs.SetInt("PENERGY", playerInfo.PENERGY);
        PlayerPrefs.Save();
    }

    public void Win() {
        gameState = GameState.win;
        SavePlayerData();
    }

    public void Lose() {
        gameState = GameState.lose;
        SavePlayerData();
    }
}
