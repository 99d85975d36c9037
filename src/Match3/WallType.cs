using System;

namespace ObroMex.Match3
{
    /// <summary>
    /// Wall flags of a cell, read from the level's packed Walls integer. Nothing in the code or
    /// the views fixes the bit layout, so this takes the plain clockwise order from the top:
    /// Top 1, Right 2, Bottom 4, Left 8 (sides as seen on screen; Top is the side toward y+1).
    /// </summary>
    [Flags]
    public enum WallType
    {
        Top = 1,
        Right = 2,
        Bottom = 4,
        Left = 8
    }
}
