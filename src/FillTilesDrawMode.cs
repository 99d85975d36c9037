/*
 * Three tile-fill draw modes, valued 0 to 2 by declaration order.
 */
namespace ObroMex
{
    public enum FillTilesDrawMode
    {
        Ignore,
        After,
        Before
    }
}
