/*
 * Player type with no state and only a public parameterless constructor.
 */
using UnityEngine;


public class Player
{

    public Player()
    {
    }

}
