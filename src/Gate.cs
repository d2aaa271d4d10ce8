/*
 * Views a gate's native record through m_pPtr, set by the owning chamber's Gates handler: ints at
 * offsets 4, 8 and 12, and a byte at 16 where any nonzero value reads as LeftToRight.
 */
using System;

namespace GameEd
{
	public class Gate
	{
		public unsafe int CellX
		{
			get
			{
				return *(int*) ((byte*) m_pPtr + 4);
			}
			set
			{
				*(int*) ((byte*) m_pPtr + 4) = value;
			}
		}

		public unsafe int CellY
		{
			get
			{
				return *(int*) ((byte*) m_pPtr + 8);
			}
			set
			{
				*(int*) ((byte*) m_pPtr + 8) = value;
			}
		}

		public unsafe int Height
		{
			get
			{
				return *(int*) ((byte*) m_pPtr + 12);
			}
			set
			{
				*(int*) ((byte*) m_pPtr + 12) = value;
			}
		}

		public unsafe Boolean LeftToRight
		{
			get
			{
				return *((byte*) m_pPtr + 16) != 0;
			}
			set
			{
				*(Boolean*) ((byte*) m_pPtr + 16) = value;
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
		internal unsafe void* m_pPtr;
	}
}
