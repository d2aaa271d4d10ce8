/*
 * Views a stair's native record, set by the chamber's Stairs handler: base x at offset 0, base y
 * at 4, rise at 8, and a direction byte at 12 where any nonzero value reads as rising left.
 */
using System;

namespace GameEd
{
	public class Stairs
	{
		public unsafe int BaseCellX
		{
			get
			{
				return *(int*) m_pPtr;
			}
			set
			{
				*(int*) m_pPtr = value;
			}
		}

		public unsafe int BaseCellY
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

		public unsafe int Rise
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

		public unsafe Boolean RisingLeft
		{
			get
			{
				return *((byte*) m_pPtr + 12) != 0;
			}
			set
			{
				*(Boolean*) ((byte*) m_pPtr + 12) = value;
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
