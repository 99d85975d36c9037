using System;

namespace ObroMex.Match3
{
    /// <summary>
    /// The offer when a ladybug reaches the top: the ladybugs are saved, plus moves if none are
    /// left.
    /// </summary>
    [Serializable]
    public class FloatsMovesShopItem
    {
        public int Price;
        public int Moves;
    }
}
