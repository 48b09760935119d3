/*
 * Packs the given files into one image of 512 KiB blocks, with block 0 holding Menu.menu_bin and a
 * table at 0x40000. Each file starts at the next free block, up to 13 blocks. The table holds 13
 * start-block bytes, 13 block-count bytes, then each name cut to 35 bytes in a 36-byte slot.
 */
using System;
using System.IO;

namespace multirom
{
    class Program
    {
        static void Main(string[] args)
        {
            // With fewer than two paths nothing is written.
            if(args.Length < 2)
                return;

            int files = 0;
            int blocks = 0;
            int i = 0;
            string output;
            byte[] file;
            // Block 0 plus 13 file blocks.
            byte[] rom = new byte[(13+1)*512*1024];
            int[] blockBeg = new int[13];
            int[] blockCount = new int[13];
            string[] names = new string[13];

			for (i = 0; i < args.Length; ++i)
			{
				FileStream fs = File.OpenRead(args[i]);
				file = new byte[fs.Length];
				fs.Read(file, 0, file.Length);
				fs.Close();
				
				// Rounds up: a 600 KiB file fills 1 full block plus 1 for the remainder, so 2.
				int countBlocks = file.Length / 512 / 1024;
				if (file.Length % (512 * 1024) != 0)
					++countBlocks;
				
				// A file that doesn't fit ends the loop, so it and all later files are left out.
				if (countBlocks + blocks > 13)
					break; // too many blocks to insert
				
				Array.Copy(file, 0, rom, (blocks + 1) * 512 * 1024, file.Length);
				// Start blocks count from 1 because block 0 is the menu.
				blockBeg[files] = blocks + 1;
				blockCount[files] = countBlocks;
				names[files] = Path.GetFileName(args[i]);
				
				++files;
				blocks += countBlocks;
				
				if (blocks == 13)
					break;  // last block full so we need to start writing
			}

            output = files.ToString() + "_in_1.bin";
            Array.Copy(Menu.menu_bin, 0, rom, 0, Menu.menu_bin.Length);
            
            // Unused entries stay 0 in both tables.
            int idx = 0x40000;
            for (i = 0; i < 13; ++i)
            	rom[idx++] = (byte) blockBeg[i];
            
            for (i = 0; i < 13; ++i)
            	rom[idx++] = (byte) blockCount[i];
            	
            for (i = 0; i < 13; ++i)
            {
            	if (names[i] == null)
            		break;
            	
            	for (int j = 0; j < names[i].Length && j < 35; ++j)
            		rom[idx + j] = (byte) names[i][j];
            	
            	idx += 36;
            }
            
            FileStream o = File.Create(output);
            // Only the used blocks are written: two 2-block files give 5*0x80000 bytes.
            o.Write(rom, 0, (blocks + 1) * 0x80000);
            o.Close();
        }
    }
}
