/*
 * Declares several int-valued clocks: local, network, approximate network, uptime and Now.
 */
namespace ObroMex
{
    public interface IRealTime
    {
        int ApproxNetworkTime();

        int LocalTime();
        
        int NetworkTime();

        int Now(bool useMax = true);

        int SystemUptime();
    }
}
