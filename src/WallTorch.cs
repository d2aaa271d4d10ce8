using System;

namespace GameEd
{
	public class WallTorch
	{
		public unsafe int CellX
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

		public unsafe int CellY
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

		/// <summary>
		/// Reads the byte at offset 8 directly but writes through Module1.SwitchTorch rather than
		/// storing the byte.
		/// </summary>
		public unsafe Boolean SwitchedOn
		{
			get
			{
				return *((byte*) m_pPtr + 8) != 0;
			}
			set
			{
				Module1.SwitchTorch((global::Torch*) m_pPtr, value);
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
