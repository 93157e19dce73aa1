/*
 * Holds the array of cards for one slot and has no behaviour of its own.
 */
using UnityEngine;

public class CardUISlot
{
    public CardUI[] Cards;
}
