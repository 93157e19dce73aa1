/*
 * Immutable card holding a type and a number, packed into a single int and rebuilt from it. An int
 * converts to a card implicitly, but a card converts to an int only explicitly, and each
 * conversion builds a new Card.
 */
using UnityEngine;

public class Card
{

    private static readonly int MASK = 0xFF;
    private static readonly int TYPE_BIT_START = 8;
    private static readonly int NUMBER_BIT_START = 0;

    private readonly CardType _type;
    private readonly int _number;

    public static Card CreateCard(CardType type, int number)
    {
        return new Card(type, number);
    }

    public static Card FromValue(int value)
    {
        return new Card(GetType(value), GetNumber(value));
    }

    public static int ToValue(Card card)
    {
        // The type goes from bit 8 up and the number into the low byte. Type id 2 with number 5
        // gives (2 << 8) | 5 = 517, and 517 decodes back to type 2, number 5. The number is not
        // masked here, so a number of 256 or more spills into the type bits.
        return ((int)card._type << TYPE_BIT_START) | (card._number << NUMBER_BIT_START);
    }

    public static int GetValue(CardType type, int number)
    {
        return GetValue((int)type, number);
    }

    public static int GetValue(int typeId, int number)
    {
        return (typeId << TYPE_BIT_START) | (number << NUMBER_BIT_START);
    }

    public static CardType GetType(int value)
    {
        return (CardType)((value >> TYPE_BIT_START) & MASK);
    }

    public static int GetNumber(int value)
    {
        return (value >> NUMBER_BIT_START) & MASK;
    }

    public static explicit operator int(Card data)
    {
        return data.Value;
    }

    public static implicit operator Card(int source)
    {
        return Card.FromValue(source);
    }

    private Card(CardType type, int number)
    {
        _type = type;
        _number = number;
    }

    public int Value
    {
        get { return Card.ToValue(this); }
    }

    public CardType Type
    {
        get { return _type; }
    }

    public int Number
    {
        get { return _number; }
    }

    public long DisplayNumber
    {
        // Number 5 displays as 2^5 = 32.
        get { return (long)System.Math.Pow(2, _number); }
    }

    public override string ToString()
    {
        return string.Format("{0}#{1}", _type, _number);
    }
}
