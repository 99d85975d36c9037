/*
 * Booster kinds; members take values 0 to 3 by declaration order.
 */
namespace ObroMex
{
    [System.Serializable]
    public enum BoosterType
    {
        StartWithBombs,
        StartWithSun,
        StartWithSunAndBombs,
        Shovel
    }
}
