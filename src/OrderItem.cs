/*
 * One order line: a color and how many items of that color it asks for.
 */
using UnityEngine;

[System.Serializable]
public struct OrderItem
{
    public ColorType Type;
    public int Amount;
    public enum ColorType
    {
        Red,
        Blue,
        Green,
        Cyan,
        Yellow,
        Pink,
        White,
        Gray,
        Black
    }
}
