// Stand-in of the statistics server's record of one received event post (/v1/events/create).
using System.Collections.Generic;

namespace Servers
{
    /// <summary>
    /// What the statistics stand-in got in one post: each event's type, in order, and whether
    /// sign = MD5(the events' tokens in order + api_uid).
    /// </summary>
    public sealed record EventPost(IReadOnlyList<string> EventTypes, bool SignValid);
}
