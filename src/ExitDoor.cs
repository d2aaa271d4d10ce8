/*
 * Wraps the native entrance or exit door of the app, chosen once at construction. Every property
 * reads or writes a field of the record returned by Module1.GetDoorData: x at offset 0, y at 4,
 * switch x at 8, switch y at 12, and the owning chamber index as a byte at 16.
 */
using System;

namespace GameEd
{
	unsafe public class ExitDoor
	{
		/// <summary>
		/// Needs the native app from Module1.GetApp; the pointer is taken once here and kept for
		/// the object's lifetime.
		/// </summary>
		internal unsafe ExitDoor
		(
			Boolean EnteranceDoor,
			GameEdControl OwnerControl
		)
		{
			m_OwnerControl = OwnerControl;

			if (EnteranceDoor)
			{
				m_pPtr = Module1.GetEntranceDoor(Module1.GetApp());
			}
			else
			{
				m_pPtr = Module1.GetExitDoor(Module1.GetApp());
			}
		}

		public unsafe int CellX
		{
			get
			{
				return *(int*) Module1.GetDoorData((global::ExitDoor*) m_pPtr);
			}
			set
			{
				*(int*) Module1.GetDoorData((global::ExitDoor*) m_pPtr) = value;
			}
		}

		public unsafe int CellY
		{
			get
			{
				return *(int*) ((byte*) Module1.GetDoorData((global::ExitDoor*) m_pPtr) + 4);
			}
			set
			{
				*(int*) ((byte*) Module1.GetDoorData((global::ExitDoor*) m_pPtr) + 4) = value;
			}
		}

		public unsafe int SwitchCellX
		{
			get
			{
				return *(int*) ((byte*) Module1.GetDoorData((global::ExitDoor*) m_pPtr) + 8);
			}
			set
			{
				*(int*) ((byte*) Module1.GetDoorData((global::ExitDoor*) m_pPtr) + 8) = value;
			}
		}

		public unsafe int SwitchCellY
		{
			get
			{
				return *(int*) ((byte*) Module1.GetDoorData((global::ExitDoor*) m_pPtr) + 12);
			}
			set
			{
				*(int*) ((byte*) Module1.GetDoorData((global::ExitDoor*) m_pPtr) + 12) = value;
			}
		}

		public unsafe Chamber OwnerChamber
		{
			get
			{
				// The stored byte indexes the owner control's Chambers array, so it resolves only
				// after Init has filled that array; the setter keeps just the low byte of Index.
				return m_OwnerControl.Chambers[*((byte*) Module1.GetDoorData((global::ExitDoor*) m_pPtr) + 16)];
			}
			set
			{
				*((byte*) Module1.GetDoorData((global::ExitDoor*) m_pPtr) + 16) = (byte) value.Index;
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
		unsafe private void* m_pPtr;

		GameEdControl m_OwnerControl;
	}
}
