/// <summary>
/// Kind of a card; stored in bits 8-15 of Card's value, so Normal must stay 0 (an empty slot is
/// value 0).
/// </summary>
public enum CardType
{
    Normal = 0,
    Bomb = 1,
    Wild = 2,
    Rocky = 3,
    Undo = 4,
}
