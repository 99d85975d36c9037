using Newtonsoft.Json.Serialization;

namespace ObroMex
{
    /// <summary>
    /// Property names in snake_case; dictionary keys are kept as they are.
    /// </summary>
    public class SnakeCasePropertyNamesContractResolver : DefaultContractResolver
    {
        public SnakeCasePropertyNamesContractResolver()
        {
            NamingStrategy = new SnakeCaseNamingStrategy();
        }
    }
}
