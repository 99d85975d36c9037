using System;
using System.Collections.Generic;
using System.Linq;
using ObroMex.Clicker;

namespace ObroMex
{
    /// <summary>
    /// Booster codes for the analytics events (Clicker.Constants).
    /// </summary>
    public static class ClickerUtils
    {
        public static int ConvertBoosterType(BoosterType boosterType)
        {
            switch (boosterType)
            {
                case BoosterType.StartWithBombs:
                    return Constants.BoosterBomb;
                case BoosterType.StartWithSun:
                    return Constants.BoosterOneSun;
                case BoosterType.StartWithSunAndBombs:
                    return Constants.BoosterSunNBomb;
                case BoosterType.Shovel:
                    return Constants.BoosterShovel;
                default:
                    throw new ArgumentOutOfRangeException("boosterType", boosterType, "Unknown booster type");
            }
        }

        public static int[] ConvertBoosterTypes(BoosterType[] boosterTypes)
        {
            return boosterTypes.Select(ConvertBoosterType).ToArray();
        }

        /// <summary>
        /// The boosters used in a game: each used booster's code, then BoosterMoves once per
        /// moves purchase and BoosterGameplayStuff once per float-moves purchase.
        /// </summary>
        public static int[] PrepareBoosters(IEnumerable<BoosterType> usedBoosters, int movesPurchases, int floatMovesPurchases)
        {
            return usedBoosters.Select(ConvertBoosterType)
                .Concat(Enumerable.Repeat(Constants.BoosterMoves, movesPurchases))
                .Concat(Enumerable.Repeat(Constants.BoosterGameplayStuff, floatMovesPurchases))
                .ToArray();
        }
    }
}
