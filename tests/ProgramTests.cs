/*
 * Runs the built multirom.exe under mono in a fresh temp folder on generated ROM files, then reads
 * the packed 2_in_1.bin and checks its bytes. Block is the slot size and Table the offset of the
 * entry table, and the tests place expected bytes at multiples of these through At.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace multirom.Tests
{
    public class ProgramTests
    {
        const int Block = 0x80000, Table = 0x40000;
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Each byte is i*7+seed cut to a byte, so seed 1 gives 1, 8, 15, and ROMs with different
        /// seeds differ at every offset.
        /// </summary>
        static byte[] Rom(int length, byte seed) =>
            Enumerable.Range(0, length).Select(i => (byte) (i * 7 + seed)).ToArray();

        static byte[] Bytes(string s) => s.Select(c => (byte) c).ToArray();

        // Writes the ROMs into a new folder and runs multirom there on them, as a user does.
        static string Run(params (string name, byte[] data)[] roms)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            foreach (var r in roms)
                File.WriteAllBytes(Path.Combine(dir, r.name), r.data);
            // The working directory is the temp folder, so the output is read from there.
            var p = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "multirom.exe") + "\" "
                + string.Join(" ", roms.Select(r => r.name))) { WorkingDirectory = dir, UseShellExecute = false });
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
            return dir;
        }

        static void At(byte[] output, int offset, byte[] expected) =>
            Assert.Equal(expected, output.Skip(offset).Take(expected.Length).ToArray());

        [Fact]
        public void PacksRomsBehindTheMenu()
        {
            string name = "a_rom_whose_name_is_longer_than_35_chars.bin";
            byte[] big = Rom(2 * Block + 5, 1), small = Rom(100, 2);
            byte[] output = File.ReadAllBytes(Path.Combine(Run((name, big), ("b.bin", small)), "2_in_1.bin"));
            // The menu takes block 0, and big spans blocks 1 to 3 because its extra 5 bytes spill
            // into a third block, so small lands in block 4.
            Assert.Equal(5 * Block, output.Length);
            At(output, 0, File.ReadAllBytes(Path.Combine(Bin, "../../../../src/menu.bin")));
            At(output, Table, new byte[] { 1, 4, 0 });
            At(output, Table + 13, new byte[] { 3, 1, 0 });
            // Names start at Table+26, each cut to 35 characters and ended by a NUL.
            At(output, Table + 26, Bytes(name.Substring(0, 35) + "\0b.bin\0"));
            At(output, Block, big);
            At(output, 4 * Block, small);
        }

        [Fact]
        public void SingleRomWritesNothing()
        {
            // The folder holds only the input, so no 2_in_1.bin was written.
            Assert.Single(Directory.GetFiles(Run(("a.bin", Rom(10, 1)))));
        }

        [Fact]
        public void RomPastThirteenBlocksEndsTheList()
        {
            byte[] a = Rom(6 * Block, 1), b = Rom(6 * Block, 2);
            string dir = Run(("a.bin", a), ("b.bin", b), ("c.bin", Rom(2 * Block, 3)), ("d.bin", Rom(10, 4)));
            byte[] output = File.ReadAllBytes(Path.Combine(dir, "2_in_1.bin"));
            // a fills blocks 1 to 6 and b fills 7 to 12, and c would pass 13 blocks, so neither c
            // nor the later d is packed.
            Assert.Equal(13 * Block, output.Length);
            At(output, Table, new byte[] { 1, 7, 0 });
            At(output, Block, a);
            At(output, 7 * Block, b);
        }
    }
}
