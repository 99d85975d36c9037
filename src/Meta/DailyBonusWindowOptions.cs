/*
 * Window options for the daily bonus window: they carry the bonus data and start out Fixed and
 * UIHiding.
 */
namespace ObroMex.Meta
{
    public class DailyBonusWindowOptions : WindowOptions
    {
        public DailyBonus DailyBonuses { get; set; }

        public DailyBonusWindowOptions()
        {
            Fixed = true;
            UIHiding = true;
        }
    }
}
