// Stand-in for DORSAFEN.Extension.IO (not served by any registry): the one member WebSailing calls.
using System.IO;

namespace DORSAFEN.Extension.IO
{
    public static class DirectoryPlus
    {
        /// <summary>Deletes the folder with everything it holds.</summary>
        public static void DeleteAll(string dir)
        {
            Directory.Delete(dir, true);
        }
    }
}
