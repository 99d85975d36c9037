/*
 * Flags for how a window is shown. Empty is one shared instance whose flags start false, and its
 * settable properties affect every user of it.
 */
namespace ObroMex
{
    public class WindowOptions
    {
        public static readonly WindowOptions Empty = new WindowOptions();

        public bool Fixed { get; set; }

        public bool Secondary { get; set; }

        public bool UIHiding { get; set; }

        public bool HardCurrencyOn { get; set; }
    }
}
