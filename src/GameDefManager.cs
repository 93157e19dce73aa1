using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's config tables, read from the JSON files under Resources/Config.
/// INSTANCE is the context's bound singleton once it is built (its PostConstruct); until then an
/// instance made on first use stands in. Every instance reads the same files.
/// </summary>
public class GameDefManager
{
    private static GameDefManager _instance;

    private readonly Dictionary<int, string> _options = new Dictionary<int, string>();
    private readonly SortedDictionary<int, PlayerLevelDef> _levels = new SortedDictionary<int, PlayerLevelDef>();
    private readonly Dictionary<int, CardDef> _cards = new Dictionary<int, CardDef>();
    private readonly Dictionary<int, SkinDef> _skinsById = new Dictionary<int, SkinDef>();
    private readonly SkinDef[] _skins;
    private readonly StringItemDef[] _strings;

    public static GameDefManager INSTANCE
    {
        get { return _instance ?? (_instance = new GameDefManager()); }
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
    }

    [PostConstruct]
    public void OnBound()
    {
        _instance = this;
    }

    private static T[] Load<T>(string name)
    {
        return JsonMapper.ToObject<T[]>(Resources.Load<TextAsset>("Config/" + name).text);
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
        return _options[id];
    }

    public int GetGameOptionInt(int id)
    {
        return int.Parse(GetGameOptionString(id));
    }

    /// <summary>
    /// The number of a new deck card: 1..6, that is faces 2..64.
    /// </summary>
    public int RandomCard()
    {
        return Random.Range(1, 7);
    }

    public IEnumerable<StringItemDef> GetStringItems()
    {
        return _strings;
    }
}
