using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's config tables, read from the JSON files under Resources/Config.
/// INSTANCE is the context's bound singleton once it is built (its PostConstruct); until then the
/// latest hand-made instance stands in. Every instance reads the same files.
/// </summary>
public class GameDefManager
{
    /// <summary>Deck cards are drawn with numbers 1..6, that is faces 2..64.</summary>
    public const int DECK_MIN_NUMBER = 1;
    public const int DECK_MAX_NUMBER = 6;

    private static GameDefManager _instance;
    private static bool _instanceBound;

    private readonly Dictionary<int, string> _options = new Dictionary<int, string>();
    private readonly SortedDictionary<int, PlayerLevelDef> _levels = new SortedDictionary<int, PlayerLevelDef>();
    private readonly Dictionary<int, CardDef> _cards = new Dictionary<int, CardDef>();
    private readonly Dictionary<int, SkinDef> _skinsById = new Dictionary<int, SkinDef>();
    private readonly SkinDef[] _skins;
    private readonly StringItemDef[] _strings;

    public static GameDefManager INSTANCE
    {
        get { return _instance ?? new GameDefManager(); }
    }

    public GameDefManager()
    {
        foreach (var option in Load<GameOptionDef>("GameOption"))
            _options[option.id] = option.value;
        foreach (var level in Load<PlayerLevelDef>("PlayerLevel"))
            _levels[level.Level] = level;
        foreach (var card in Load<CardDef>("Card"))
            _cards[card.value] = card;
        _skins = Load<SkinDef>("Skin");
        foreach (var skin in _skins)
            _skinsById[skin.Id] = skin;
        _strings = Load<StringItemDef>("StringItem");
        if (!_instanceBound)
        {
            _instance = this;
        }
    }

    [PostConstruct]
    public void OnBound()
    {
        _instance = this;
        _instanceBound = true;
    }

    private static T[] Load<T>(string name)
    {
        var asset = Resources.Load<TextAsset>("Config/" + name);
        if (asset == null)
        {
            Debug.LogErrorFormat("[GameDef] missing table Config/{0}", name);
            return new T[0];
        }
        return JsonMapper.ToObject<T[]>(asset.text);
    }

    public IEnumerable<SkinDef> GetSkinDefs()
    {
        return _skins;
    }

    public SkinDef GetSkinDefById(int id)
    {
        SkinDef skin;
        return _skinsById.TryGetValue(id, out skin) ? skin : null;
    }

    /// <summary>
    /// Null below the first level; a level past the table uses the last row.
    /// </summary>
    public PlayerLevelDef GetPlayerLevelDef(int level)
    {
        PlayerLevelDef def;
        if (_levels.TryGetValue(level, out def))
            return def;
        foreach (var row in _levels.Values)
        {
            if (row.Level > level)
                return null;
            def = row;
        }
        return def;
    }

    /// <summary>
    /// value is the card number (CardUI.value); null when the table has no such card.
    /// </summary>
    public CardDef GetCardDef(int value)
    {
        CardDef card;
        return _cards.TryGetValue(value, out card) ? card : null;
    }

    public string GetGameOptionString(int id)
    {
        string value;
        if (!_options.TryGetValue(id, out value))
            throw new KeyNotFoundException("GameOption " + id);
        return value;
    }

    public int GetGameOptionInt(int id)
    {
        return int.Parse(GetGameOptionString(id));
    }

    /// <summary>
    /// The number of a new deck card.
    /// </summary>
    public int RandomCard()
    {
        return Random.Range(DECK_MIN_NUMBER, DECK_MAX_NUMBER + 1);
    }

    public IEnumerable<StringItemDef> GetStringItems()
    {
        return _strings;
    }
}
