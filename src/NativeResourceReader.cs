using System;
using System.IO;
using System.Text;

namespace VelsaTo.QualityControl.UpdateManager
{
	/// <summary>
	/// Reads strings from the string table of a native resource DLL, as Windows' LoadString does.
	/// The PE file is read in managed code, so this works where kernel32 is not available.
	/// </summary>
	public class NativeResourceReader
	{
		private const int StringTableType = 6;

		private readonly byte[] _Image;
		private readonly int _SectionTable;
		private readonly int _SectionCount;
		private readonly int _ResourceDirectory;

		/// <summary>
		/// A relative path is taken from the program's own folder, as LoadLibrary's search does, so
		/// the working directory does not matter.
		/// </summary>
		public NativeResourceReader(string dllPath)
		{
			_Image = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dllPath));

			int peHeader = BitConverter.ToInt32(_Image, 0x3C);
			int optionalHeader = peHeader + 24;
			_SectionCount = BitConverter.ToUInt16(_Image, peHeader + 6);
			_SectionTable = optionalHeader + BitConverter.ToUInt16(_Image, peHeader + 20);

			// The resource table is data directory 2. The data directories start 96 bytes into a
			// PE32 optional header and 112 bytes into a PE32+ one.
			bool isPe32Plus = 0x20B == BitConverter.ToUInt16(_Image, optionalHeader);
			int dataDirectories = optionalHeader + (isPe32Plus ? 112 : 96);
			_ResourceDirectory = RvaToOffset(BitConverter.ToInt32(_Image, dataDirectories + 2 * 8));
		}

		/// <summary>
		/// Returns an empty string when the table holds no string with that id, as LoadString
		/// copies none.
		/// </summary>
		public string GetString(int id)
		{
			// String id N is entry N % 16 of the block named N / 16 + 1.
			int names = FindEntry(_ResourceDirectory, StringTableType);
			int languages = (names < 0) ? -1 : FindEntry(names, id / 16 + 1);
			if (languages < 0)
			{
				return "";
			}
			// The first language in the block is taken.
			int dataEntry = _ResourceDirectory + (BitConverter.ToInt32(_Image, languages + 16 + 4) & 0x7FFFFFFF);
			int block = RvaToOffset(BitConverter.ToInt32(_Image, dataEntry));

			// Each entry is a 16-bit length in characters followed by that many UTF-16 characters.
			for (int i = 0; i < id % 16; i++)
			{
				block += 2 + 2 * BitConverter.ToUInt16(_Image, block);
			}
			return Encoding.Unicode.GetString(_Image, block + 2, 2 * BitConverter.ToUInt16(_Image, block));
		}

		/// <summary>
		/// The file offset of the entry with this numeric id in a resource directory, or -1.
		/// </summary>
		private int FindEntry(int directory, int id)
		{
			int namedCount = BitConverter.ToUInt16(_Image, directory + 12);
			int idCount = BitConverter.ToUInt16(_Image, directory + 14);
			for (int entry = directory + 16 + 8 * namedCount; entry < directory + 16 + 8 * (namedCount + idCount); entry += 8)
			{
				if (id == BitConverter.ToInt32(_Image, entry))
				{
					return _ResourceDirectory + (BitConverter.ToInt32(_Image, entry + 4) & 0x7FFFFFFF);
				}
			}
			return -1;
		}

		private int RvaToOffset(int rva)
		{
			for (int section = _SectionTable; section < _SectionTable + 40 * _SectionCount; section += 40)
			{
				int virtualAddress = BitConverter.ToInt32(_Image, section + 12);
				if (rva >= virtualAddress && rva < virtualAddress + BitConverter.ToInt32(_Image, section + 8))
				{
					return rva - virtualAddress + BitConverter.ToInt32(_Image, section + 20);
				}
			}
			throw new BadImageFormatException("RVA " + rva + " lies in no section");
		}
	}
}
