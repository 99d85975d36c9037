using System;
using System.IO;

namespace ObroMex
{
    /// <summary>
    /// A place for temporary files (downloaded level bundles): the system temp folder.
    /// </summary>
    public class TempStorage
    {
        public static readonly TempStorage Main = new TempStorage();

        public string Root => Path.GetTempPath();

        /// <summary>
        /// A new unique file name, without folder or extension.
        /// </summary>
        public static string GetFileName()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
