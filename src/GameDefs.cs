using Zalrevik;

/// <summary>
/// A row of Config/Skin. unlockType 1 opens at level unlockParameter, 2 at highest score
/// unlockParameter; unlckAdType 1 also needs a rewarded ad; isPureColor 1 uses the shared buff
/// icons. Ids stay in 1000..1019 (PlayerData.SetSkinData).
/// </summary>
public class SkinDef
{
    public int Id;
    public int unlockType;
    public int unlockParameter;
    public int unlckAdType;
    public int isPureColor;
}

/// <summary>
/// A row of Config/Card, keyed by the card number (the exponent, 1..11): rewardExp is the score a
/// card of that number gives, Exp the player experience.
/// </summary>
public class CardDef
{
    public int value;
    public int rewardExp;
    public int Exp;
}

/// <summary>
/// A row of Config/PlayerLevel: the experience needed to leave Level.
/// </summary>
public class PlayerLevelDef
{
    public int Level;
    public int LevelUpExp;

    public override string ToString()
    {
        return ObjectUtils.ToStringReflection(this);
    }
}

/// <summary>
/// A row of Config/GameOption; value is read as an int or as a string.
/// </summary>
public class GameOptionDef
{
    public int id;
    public string value;
}

/// <summary>
/// A row of Config/StringItem: one message code in Simplified Chinese and English.
/// </summary>
public class StringItemDef
{
    public string code;
    public string zhcnValue;
    public string enValue;
}

/// <summary>
/// A mission, filled from JSON by BeanUtils (GameDefManagerTest).
/// </summary>
public class MissionDef
{
    public int id;

    public override string ToString()
    {
        return ObjectUtils.ToStringReflection(this);
    }
}
