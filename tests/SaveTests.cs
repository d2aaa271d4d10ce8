/*
 * Saves a populated level as KVL and reads it back field by field. The other tests check that an
 * LVL save produces a file, and that a failed one throws with a fixed message.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GameEd;
using Xunit;

public class SaveTests : HostedControl
{
	/// <summary>
	/// Reads a tag in the form Module1.WriteTag writes it: a 0 byte for none, otherwise a 1 byte
	/// followed by a serialised object.
	/// </summary>
	static object ReadTag(BinaryReader br)
	{
		return (br.ReadByte() == 0) ? null : new BinaryFormatter().Deserialize(br.BaseStream);
	}

	[Fact]
	public void KvlHoldsTheLevelWithEachTagWhereItStands()
	{
		Chamber chamber = m_Control.Chambers[1];
		chamber.SetBlocks(0, 5, 0, 5, true);
		chamber.Gates.Add(new Gate { Tag = new Version(1, 2) });
		chamber.Gates[0].CellX = 3; chamber.Gates[0].CellY = 4; chamber.Gates[0].Height = 2; chamber.Gates[0].LeftToRight = true;
		chamber.Stairs.Add(new Stairs());
		chamber.Stairs[0].BaseCellX = 6; chamber.Stairs[0].Rise = 3;
		chamber.Collectables.Add(new Sword());
		chamber.Collectables.Add(new Treasure(Treasure.Color.Red));
		chamber.Collectables[0].CellX = 8; chamber.Collectables[1].CellY = 9;
		chamber.WallTorches.Add(new WallTorch { Tag = "torch" });
		chamber.WallTorches[0].CellX = 11; chamber.WallTorches[0].SwitchedOn = true;
		m_Control.Monsters.Add(new Monster(Monster.Type.Quicky));
		m_Control.Monsters[0].SpawnCellX = 13; m_Control.Monsters[0].SpawnChamber = chamber;
		m_Control.PyramidExit.CellX = 14;
		m_Control.PyramidExit.OwnerChamber = chamber;
		string file = Path.GetTempFileName();

		m_Control.PyramidSave(file, PyramidSaveType.KVL);

		using (BinaryReader br = new BinaryReader(File.OpenRead(file)))
		{
			// A fixed leading int comes first. It is followed by seven bytes that open with the
			// pyramid colour and a 4 and end in five zero bytes, the same length as the exit
			// door's record below.
			Assert.Equal(-1163023408, br.ReadInt32());
			Assert.Equal(new byte[] { (byte) PyramidColor.Yellow, 4, 0, 0, 0, 0, 0 }, br.ReadBytes(7));
			Assert.Null(ReadTag(br));
			// Exit door: cell X 14, three zero cells, then owner chamber 1.
			Assert.Equal(new byte[] { 14, 0, 0, 0, 1 }, br.ReadBytes(5));
			Assert.Null(ReadTag(br));
			Assert.Equal(1, br.ReadInt32());
			// Monster record: type, spawn cell X 13, spawn cell Y 0, then chamber 1.
			Assert.Equal(new byte[] { (byte) Monster.Type.Quicky, 13, 0, 1 }, br.ReadBytes(4));
			Assert.Null(ReadTag(br));

			for (int i = 0; i < 4; i++)
			{
				byte[] blocks = br.ReadBytes(100);
				// Blocks are packed one bit per cell. The only filled cell, x 5 in row 0, sets bit
				// 5 of chamber 1's first byte.
				Assert.Equal((i == 1) ? 1 << 5 : 0, blocks[0]);
				Assert.Null(ReadTag(br));

				if (i != 1)
				{
					// An empty chamber has a zero count for each of its four lists.
					Assert.Equal(new int[4], new[] { br.ReadInt32(), br.ReadInt32(), br.ReadInt32(), br.ReadInt32() });
					continue;
				}

				Assert.Equal(1, br.ReadInt32());
				// Gate: cell X 3, cell Y 4, height 2, then left to right.
				Assert.Equal(new byte[] { 3, 4, 2, 1 }, br.ReadBytes(4));
				Assert.Equal(new Version(1, 2), ReadTag(br));
				Assert.Equal(1, br.ReadInt32());
				Assert.Equal(new byte[] { 6, 0, 3, 0 }, br.ReadBytes(4));
				Assert.Null(ReadTag(br));
				Assert.Equal(2, br.ReadInt32());
				// Sword: cell X 8, cell Y 0, kind 1. The treasure that follows adds its colour
				// after kind 2.
				Assert.Equal(new byte[] { 8, 0, 1 }, br.ReadBytes(3));
				Assert.Null(ReadTag(br));
				Assert.Equal(new byte[] { 0, 9, 2, (byte) Treasure.Color.Red }, br.ReadBytes(4));
				Assert.Null(ReadTag(br));
				Assert.Equal(1, br.ReadInt32());
				Assert.Equal(new byte[] { 11, 0, 1 }, br.ReadBytes(3));
				Assert.Equal("torch", ReadTag(br));
			}

			// A closing string with a fixed ending must be the last thing in the file.
			Assert.EndsWith("2008 - www.sample-studio.example", br.ReadString());
			Assert.Equal(br.BaseStream.Length, br.BaseStream.Position);
		}
	}

	[Fact]
	public void LvlIsWrittenByTheEngine()
	{
		string file = Path.GetTempFileName();
		// The file is deleted first, so a nonzero size shows that the save created it.
		File.Delete(file);

		m_Control.PyramidSave(file, PyramidSaveType.LVL);

		Assert.True(new FileInfo(file).Length > 0);
	}

	[Fact]
	public void LvlIntoAMissingFolderThrows()
	{
		// A fresh GUID names a folder that does not exist.
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "level.lvl");

		Exception e = Assert.Throws<Exception>(() => m_Control.PyramidSave(file, PyramidSaveType.LVL));
		Assert.Equal("Error writing LVL file", e.Message);
	}
}
