using System.Text.RegularExpressions;

namespace ObroMex
{
    public static class ChangeCase
    {
        /// <summary>
        /// "GoldenFountain" becomes "golden_fountain": an underscore before each capital that
        /// follows a lower-case letter or digit, then all lower case.
        /// </summary>
        public static string CamelCaseToSnakeCase(this string value)
        {
            return Regex.Replace(value, "(?<=[a-z0-9])([A-Z])", "_$1").ToLowerInvariant();
        }
    }
}
