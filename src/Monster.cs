/*
 * A monster's type is fixed at construction, and its native record is created when it first
 * appears in the control's Monsters list. Spawn coordinates are 16-bit fields at offsets 4 and 6,
 * and the chamber index is a byte at 2.
 */
using System;

namespace GameEd
{
	public class Monster
	{
		public Monster
		(
			Type type
		)
		{
			m_Type = type;
		}

		public unsafe int SpawnCellX
		{
			get
			{
				// Read back unsigned though written as a short: -1 stores 0xFFFF and reads as
				// 65535, while 0 to 32767 round-trip unchanged.
				return *(ushort*) ((byte*) Module1.GetMonsterData((global::Monster*) m_pPtr) + 4);
			}
			set
			{
				*(short*) ((byte*) Module1.GetMonsterData((global::Monster*) m_pPtr) + 4) = (short) value;
			}
		}

		public unsafe int SpawnCellY
		{
			get
			{
				return *(ushort*) ((byte*) Module1.GetMonsterData((global::Monster*) m_pPtr) + 6);
			}
			set
			{
				*(short*) ((byte*) Module1.GetMonsterData((global::Monster*) m_pPtr) + 6) = (short) value;
			}
		}

		public unsafe Chamber SpawnChamber
		{
			get
			{
				return m_OwnerControl.Chambers[*((byte*) Module1.GetMonsterData((global::Monster*) m_pPtr) + 2)];
			}
			set
			{
				*((byte*) Module1.GetMonsterData((global::Monster*) m_pPtr) + 2) = (byte) value.Index;
			}
		}

		public enum Type
		{
			Climbie,
			Dumbie,
			Jugglie,
			Quicky,
			Smartie
		}

		public Type MosterType
		{
			get
			{
				return m_Type;
			}
		}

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

		object m_objTag;

		internal Type m_Type;
		internal unsafe void* m_pPtr;
		internal GameEdControl m_OwnerControl;
	}
}
