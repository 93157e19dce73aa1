using LitJson;
using UnityEngine;

/// <summary>
/// Owns the live PlayerData. It is read from PlayerPrefs on first use (LitJson; cards are the plain
/// numbers Poker48Context's exporter writes), or a new player is made and saved.
/// </summary>
public class PlayerManager
{
    public const string PREFS_KEY = "PlayerData";

    private PlayerData _player;

    /// <summary>
    /// Draws the new player's deck cards; building this singleton also builds the bound
    /// GameDefManager, which makes it GameDefManager.INSTANCE.
    /// </summary>
    [Inject]
    public GameDefManager GameDefs { get; set; }

    public PlayerData Player
    {
        get
        {
            if (_player == null)
            {
                _player = Load() ?? CreatePlayer();
            }
            return _player;
        }
    }

    public PlayerData GetPlayerData()
    {
        return Player;
    }

    private PlayerData Load()
    {
        string json = PlayerPrefs.GetString(PREFS_KEY, "");
        return string.IsNullOrEmpty(json) ? null : JsonMapper.ToObject<PlayerData>(json);
    }

    private PlayerData CreatePlayer()
    {
        var player = new PlayerData();
        player.Level = 1;
        player.CurSkinId = 1001;
        player.Multiple = 1;
        player.UndoNum = 1;
        player.RockyNum = 1;
        player.DiscardNum = 2;
        // GameMediator shows the guide while this is 1 and clears it when the guide is hidden.
        player.isGuide = 1;
        // The starting skin is owned: GameMediator announces any skin whose rule is met and that is not open.
        player.SetSkinData(new SkinData { skinId = player.CurSkinId, isOpen = 1 });
        for (int i = 0; i < 4; i++)
        {
            player.SetCardsInSlot(i, new Card[0]);
        }
        player.SpawnCards = new Card[]
        {
            Card.CreateCard(CardType.Normal, GameDefs.RandomCard()),
            Card.CreateCard(CardType.Normal, GameDefs.RandomCard()),
        };
        _player = player;
        SavePlayerData();
        Debug.Log("[Player] new player");
        return player;
    }

    public void SavePlayerData()
    {
        PlayerPrefs.SetString(PREFS_KEY, JsonMapper.ToJson(Player));
    }

    public void SaveModle()
    {
        SavePlayerData();
    }

    public void SetScore(int score)
    {
        Player.Score = score;
    }

    public void SetHighScore(int score)
    {
        Player.HighestScore = score;
    }

    public void SetLevel(int level)
    {
        Player.Level = level;
    }

    public void AddRocky()
    {
        Player.RockyNum += 1;
    }

    public void AddUndo()
    {
        Player.UndoNum += 1;
    }
}
