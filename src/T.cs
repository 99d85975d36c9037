using NGettext;

namespace ObroMex
{
    /// <summary>
    /// Translations through NGettext. Catalog is set at application start
    /// (ConfigureApplicationCommand); until then, and for strings the catalog lacks, the msgid
    /// itself is returned (formatted with the arguments, if any).
    /// </summary>
    public static class T
    {
        public static ICatalog Catalog { get; set; }

        public static string GetString(string msgid)
        {
            return Catalog != null ? Catalog.GetString(msgid) : msgid;
        }

        public static string GetString(string msgid, params object[] args)
        {
            return Catalog != null ? Catalog.GetString(msgid, args) : string.Format(msgid, args);
        }
    }
}
