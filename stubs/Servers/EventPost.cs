// Stand-in of the statistics server's record of one received event post (/v1/events/create).
using System.Collections.Generic;

namespace Servers
{
    /// <summary>What the statistics stand-in got in one post.</summary>
    public sealed class EventPost
    {
        /// <summary>The body as text (decoded from UTF-16, or UTF-8 when it is not UTF-16).</summary>
        public string Body { get; internal set; }

        public string ApiUid { get; internal set; }

        public string Sign { get; internal set; }

        /// <summary>Whether sign = MD5(the events' tokens in order + api_uid).</summary>
        public bool SignValid { get; internal set; }

        /// <summary>Each event's type, in order.</summary>
        public IReadOnlyList<string> EventTypes { get; internal set; }

        /// <summary>Each event's token, in order.</summary>
        public IReadOnlyList<string> Tokens { get; internal set; }

        /// <summary>Each event's data object as JSON text, in order.</summary>
        public IReadOnlyList<string> EventData { get; internal set; }

        /// <summary>The status code the stand-in answered with.</summary>
        public int StatusCode { get; internal set; }
    }
}
