// Stand-in for the native game engine that GameEd drives. The real engine is linked into the
// same module and is not in this repository; it is not rebuilt here. This plain stand-in only
// holds the level in unmanaged memory, in the record layouts that the wrappers in src/ read, so
// that the control's code runs: it draws nothing, plays no sound and posts no window messages.
using System;
using System.IO;
using System.Runtime.InteropServices;

// The record fields are written by the wrappers through raw pointers.
#pragma warning disable 0649

internal struct HWND__
{
}

/// <summary>
/// Kind (0 axe, 1 sword, 2 treasure, 3 torch), cell X, cell Y and treasure colour.
/// </summary>
internal struct Collectable
{
	public int Kind;
	public int CellX;
	public int CellY;
	public int Color;
}

internal struct ExitDoor
{
	public int CellX;
	public int CellY;
	public int SwitchCellX;
	public int SwitchCellY;
	public byte Chamber;
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
internal struct Monster
{
	[FieldOffset(0)] public byte Type;
	[FieldOffset(2)] public byte SpawnChamber;
	[FieldOffset(4)] public ushort SpawnCellX;
	[FieldOffset(6)] public ushort SpawnCellY;
}

internal struct Torch
{
	public int CellX;
	public int CellY;
	public byte SwitchedOn;
}

internal static unsafe partial class Module1
{
	/// <summary>
	/// The engine's lists of each chamber.
	/// </summary>
	internal const int CollectableList = 0, GateList = 1, StairsList = 2, WallTorchList = 3;

	// Record sizes by list: a gate holds cell X, cell Y and height as ints at 4, 8 and 12 and its
	// direction as a byte at 16; stairs hold base cell X, Y and rise at 0, 4 and 8 and their
	// direction at 12.
	static readonly int[] s_aRecordSizes = { sizeof(Collectable), 20, 16, sizeof(Torch) };

	const int c_iChambers = 4;

	// The level: the entrance and exit door records, then each chamber's rows of cells, bottom
	// row first. It is also the app pointer that CreateApp returns.
	static byte* s_pApp;
	static IntPtr[,][] s_aLists;
	static IntPtr[] s_aMonsters;

	static int s_iEditedChamber;
	static bool s_bAudioMute, s_bShowGrid, s_bPlaying;
	static long s_lFrames;

	static int LevelSize
	{
		get
		{
			return 2 * sizeof(ExitDoor) + c_iChambers * GameEd.Chamber.CellsCount * sizeof(ushort);
		}
	}

	static byte* Allocate(int iSize)
	{
		byte* p = (byte*) Marshal.AllocHGlobal(iSize);
		for (int i = 0; i < iSize; i++)
			p[i] = 0;
		return p;
	}

	internal static void* CreateApp(void* hWnd)
	{
		s_pApp = Allocate(LevelSize);
		s_aLists = new IntPtr[c_iChambers, s_aRecordSizes.Length][];
		s_aMonsters = new IntPtr[0];
		s_iEditedChamber = 0;
		s_bPlaying = false;
		return s_pApp;
	}

	internal static void* GetApp()
	{
		return s_pApp;
	}

	internal static void DestroyApp(void* pApp)
	{
		if (pApp == s_pApp)
			s_pApp = null;
		Marshal.FreeHGlobal((IntPtr) pApp);
	}

	internal static int ChamberCount(void* pApp)
	{
		return c_iChambers;
	}

	internal static ExitDoor* GetEntranceDoor(void* pApp)
	{
		return (ExitDoor*) pApp;
	}

	internal static ExitDoor* GetExitDoor(void* pApp)
	{
		return (ExitDoor*) pApp + 1;
	}

	internal static void* GetDoorData(ExitDoor* pDoor)
	{
		return pDoor;
	}

	internal static void* GetCollectableData(Collectable* pCollectable)
	{
		return pCollectable;
	}

	internal static void* GetMonsterData(Monster* pMonster)
	{
		return pMonster;
	}

	internal static ushort* GetBlocksRow(int iChamber, int iCellY)
	{
		ushort* pCells = (ushort*) (s_pApp + 2 * sizeof(ExitDoor));
		return pCells + (iChamber * GameEd.Chamber.CellsY + iCellY) * GameEd.Chamber.CellsX;
	}

	internal static void SetBlocks(int iChamber, int iTop, int iLeft, int iBottom, int iRight, bool bFill)
	{
		for (int y = iBottom; y <= iTop; y++)
			for (int x = iLeft; x <= iRight; x++)
				GetBlocksRow(iChamber, y)[x] = (ushort) (bFill ? 0xffff : 0);
	}

	/// <summary>
	/// The stand-in ignores the third argument.
	/// </summary>
	internal static void ActivateChamber(void* pApp, byte bChamber, bool b)
	{
		s_iEditedChamber = bChamber;
	}

	internal static void SwitchTorch(Torch* pTorch, bool bSwitchedOn)
	{
		pTorch->SwitchedOn = (byte) (bSwitchedOn ? 1 : 0);
	}

	internal static void StepApp()
	{
		if (s_bPlaying)
			s_lFrames++;
	}

	internal static void SetAudioMute(bool bMute)
	{
		s_bAudioMute = bMute;
	}

	internal static void SetShowGrid(void* pApp, bool bShowGrid)
	{
		s_bShowGrid = bShowGrid;
	}

	internal static void PlayPyramid(void* pApp)
	{
		s_iEditedChamber = GetEntranceDoor(pApp)->Chamber;
		s_bPlaying = true;
	}

	/// <summary>
	/// Posts nothing: posting on every Idle would starve Mono's timers and input, and Mono raises
	/// Idle by itself.
	/// </summary>
	internal static int PostMessageA(HWND__* hWnd, uint uMsg, uint wParam, int lParam)
	{
		return 1;
	}

	/// <summary>
	/// A zeroed record for one of a chamber's lists. Records are never freed, as their wrappers
	/// may outlive a list and the engine.
	/// </summary>
	internal static void* NewRecord(int iList)
	{
		return Allocate(s_aRecordSizes[iList]);
	}

	internal static Collectable* NewCollectable(int iKind, int iColor)
	{
		Collectable* pCollectable = (Collectable*) NewRecord(CollectableList);
		pCollectable->Kind = iKind;
		pCollectable->Color = iColor;
		return pCollectable;
	}

	internal static Monster* NewMonster(int iType)
	{
		Monster* pMonster = (Monster*) Allocate(sizeof(Monster));
		pMonster->Type = (byte) iType;
		return pMonster;
	}

	internal static void SetList(int iChamber, int iList, IntPtr[] aRecords)
	{
		s_aLists[iChamber, iList] = aRecords;
	}

	internal static void SetMonsters(IntPtr[] aRecords)
	{
		s_aMonsters = aRecords;
	}

	/// <summary>
	/// Writes the level in the stand-in's own layout: the chamber count, the doors and blocks as
	/// held, then per chamber each list and last the monsters, each list as a count and its raw
	/// records. False when there is no engine or the file can't be written.
	/// </summary>
	internal static bool SaveLvl(sbyte* pchFileName)
	{
		if (s_pApp == null)
			return false;

		try
		{
			using (BinaryWriter bw = new BinaryWriter(File.Create(new string(pchFileName))))
			{
				bw.Write(c_iChambers);
				WriteBytes(bw, (IntPtr) s_pApp, LevelSize);
				for (int iChamber = 0; iChamber < c_iChambers; iChamber++)
					for (int iList = 0; iList < s_aRecordSizes.Length; iList++)
						WriteRecords(bw, s_aLists[iChamber, iList] ?? new IntPtr[0], s_aRecordSizes[iList]);
				WriteRecords(bw, s_aMonsters, sizeof(Monster));
			}
			return true;
		}
		catch (IOException)
		{
			return false;
		}
		catch (UnauthorizedAccessException)
		{
			return false;
		}
	}

	static void WriteRecords(BinaryWriter bw, IntPtr[] aRecords, int iSize)
	{
		bw.Write(aRecords.Length);
		foreach (IntPtr pRecord in aRecords)
			WriteBytes(bw, pRecord, iSize);
	}

	static void WriteBytes(BinaryWriter bw, IntPtr p, int iSize)
	{
		byte[] abytes = new byte[iSize];
		Marshal.Copy(p, abytes, 0, iSize);
		bw.Write(abytes);
	}
}
