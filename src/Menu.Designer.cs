// menu.bin is a blank placeholder for the real menu, a program for the console that runs the
// cartridge, which this tool does not build: 64 KiB of 0xFF (an erased ROM). A real menu image
// put in its place is built in.
using System.IO;

namespace multirom
{
    internal partial class Menu
    {
        /// <summary>
        /// The menu ROM written to block 0: src/menu.bin, embedded in the assembly.
        /// </summary>
        public static readonly byte[] menu_bin = Load();

        static byte[] Load()
        {
            using (Stream s = typeof(Menu).Assembly.GetManifestResourceStream("multirom.menu.bin"))
                return new BinaryReader(s).ReadBytes((int) s.Length);
        }
    }
}
