/*
 * Plain data holder pairing a count with a level number.
 */
using UnityEngine;


public class GameModel
{
    public int num;
    public int Level;
}
