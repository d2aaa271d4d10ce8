/*
 * Represents one chamber of the native level, identified by its index, and links editor state to
 * the native side reached through Module1. The block grid is read and written row by row through
 * pointers from Module1.GetBlocksRow. Callers exchange it as a BitArray in row-major order, one
 * bit per cell. Placed objects live in four BindingLists, and each list change resends that
 * chamber's whole list of native record pointers, creating records for new items along the way.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace GameEd
{
	public partial class Chamber
	{
		public void SetBlocks(int top, int left, int bottom, int right, Boolean fill)
		{
			// Valid coordinates run 0 to CellsX-1 across and 0 to CellsY-1 over rows, with top the
			// larger row number: the full grid is top 20, left 0, bottom 0, right 37.
			if ((left < 0) || (bottom < 0) || (right >= CellsX) || (top >= CellsY))
				throw new ArgumentOutOfRangeException("Rectangle does not fit within limits");

			if ((left > right) || (bottom > top))
				throw new ArgumentException("Rectangle has invalid coordinates");

			Module1.SetBlocks(m_iIndex, top, left, bottom, right, fill);
		}

		public unsafe void GetBlocksMap(BitArray bitArray)
		{
			// The length must equal CellsCount exactly, 38 × 21 = 798 bits; cell (x, y) lands at
			// bit y * 38 + x, so cell (2, 1) is bit 40.
			if (bitArray.Length != CellsCount)
				throw new Exception("Blocks map bit array must have valid number of entries");

			int index = 0;
			
			for (int cellY = 0; cellY < CellsY; cellY++)
			{
				ushort* pBlocks = Module1.GetBlocksRow(m_iIndex, cellY);
				for (int cellX = 0; cellX < CellsX; cellX++)
				{
					// A bit is set only when the stored row value is exactly 0xffff; any other
					// value reads as clear.
					bitArray[index++] = pBlocks[cellX] == 0xffff;
				}
			}
		}

		public unsafe void ApplyBlocksMap(BitArray bitArray)
		{
			// Unlike GetBlocksMap, this accepts a longer array; bits past CellsCount are ignored.
			if (bitArray.Length < CellsCount)
				throw new Exception("Blocks map bit array must have valid number of entries");

			int index = 0;

			for (int cellY = 0; cellY < CellsY; cellY++)
			{
				ushort* pBlocks = Module1.GetBlocksRow(m_iIndex, cellY);
				for (int cellX = 0; cellX < CellsX; cellX++)
				{
					pBlocks[cellX] = (ushort) (bitArray[index++] ? 0xffff : 0);
				}
			}

			// calling SetBlocks here hydrates caches.
			Module1.SetBlocks(m_iIndex, 0, 0, 0, 0, bitArray[0]);
		}

		public unsafe void ActivateForEditing()
		{
			if (Module1.GetApp() != null)
			{
				// Does nothing before the native app exists; the index is narrowed to a byte for
				// the call.
				Module1.ActivateChamber(Module1.GetApp(), (Byte) m_iIndex, false);
			}
		}

		public int Index
		{
			get
			{
				return m_iIndex;
			}
		}

		public BindingList<Collectable> Collectables
		{
			get
			{
				return m_Collectables;
			}
		}

		public BindingList<Stairs> Stairs
		{
			get
			{
				return m_Stairs;
			}
		}

		public BindingList<Gate> Gates
		{
			get
			{
				return m_Gates;
			}
		}

		public BindingList<WallTorch> WallTorches
		{
			get
			{
				return m_WallTorches;
			}
		}

		public static int CellsCount
		{
			get
			{
				return s_iCellsCount;
			}
		}

		static int s_iCellsCount = 798;

		public static int CellsX
		{
			get
			{
				return s_iCellsX;
			}
		}

		static int s_iCellsX = 38;

		public static int CellsY
		{
			get
			{
				return s_iCellsY;
			}
		}

		static int s_iCellsY = 21;

		public object Tag
		{
			get
			{
				return m_objTag;
			}
			set
			{
				m_objTag = value;
			}
		}

		internal Chamber
		(
			int index
		)
		{
			// The index is this chamber's identifier in every Module1 call and also its slot in
			// GameEdControl.Chambers.
			m_iIndex = index;

			m_Collectables = new BindingList<Collectable>();
			m_Stairs = new BindingList<Stairs>();
			m_Gates = new BindingList<Gate>();
			m_WallTorches = new BindingList<WallTorch>();

			m_Collectables.ListChanged += new ListChangedEventHandler(OnCollectableAddedOrRemove);
			m_Stairs.ListChanged += new ListChangedEventHandler(OnStairsAddedOrRemove);
			m_Gates.ListChanged += new ListChangedEventHandler(OnGateAddedOrRemove);
			m_WallTorches.ListChanged += new ListChangedEventHandler(OnWallTorchAddedOrRemove);
		}

		// Each handler binds the items that have no engine record yet and hands the engine the
		// list's records in order, so that adding, removing and clearing all keep it in step.
		unsafe void OnCollectableAddedOrRemove(object sender, ListChangedEventArgs e)
		{
			// Collectables create their native record through their own Construct override, while
			// the other three lists use Module1.NewRecord with the list id; the pointer is stored
			// on the item, so each item gets one record however many times the list is resent.
			Module1.SetList(m_iIndex, Module1.CollectableList, m_Collectables.Select(delegate (Collectable c)
			{
				if (c.m_pPtr == null)
					c.m_pPtr = c.Construct();
				return (IntPtr) c.m_pPtr;
			}).ToArray());
		}

		unsafe void OnStairsAddedOrRemove(object sender, ListChangedEventArgs e)
		{
			Module1.SetList(m_iIndex, Module1.StairsList, m_Stairs.Select(delegate (Stairs s)
			{
				if (s.m_pPtr == null)
					s.m_pPtr = Module1.NewRecord(Module1.StairsList);
				return (IntPtr) s.m_pPtr;
			}).ToArray());
		}

		unsafe void OnGateAddedOrRemove(object sender, ListChangedEventArgs e)
		{
			Module1.SetList(m_iIndex, Module1.GateList, m_Gates.Select(delegate (Gate g)
			{
				if (g.m_pPtr == null)
					g.m_pPtr = Module1.NewRecord(Module1.GateList);
				return (IntPtr) g.m_pPtr;
			}).ToArray());
		}

		unsafe void OnWallTorchAddedOrRemove(object sender, ListChangedEventArgs e)
		{
			Module1.SetList(m_iIndex, Module1.WallTorchList, m_WallTorches.Select(delegate (WallTorch t)
			{
				if (t.m_pPtr == null)
					t.m_pPtr = Module1.NewRecord(Module1.WallTorchList);
				return (IntPtr) t.m_pPtr;
			}).ToArray());
		}

		object m_objTag;

		int m_iIndex;
		BindingList<Collectable> m_Collectables;
		BindingList<Stairs> m_Stairs;
		BindingList<Gate> m_Gates;
		BindingList<WallTorch> m_WallTorches;
	}
}
