/*
 * Base for items placed in a chamber's Collectables list. Their cell position lives in a native
 * record that the subclass creates through Construct when the chamber first sees the item.
 * Treasure adds a color that cannot be changed from outside.
 */
namespace GameEd
{
	public abstract class Collectable
	{
		object m_objTag;

		/// <summary>
		/// CellX and CellY are ints at byte offsets 4 and 8 of the record that
		/// Module1.GetCollectableData returns for the native object.
		/// </summary>
		public unsafe int CellX
		{
			get
			{
				return *(int*) ((byte*) Module1.GetCollectableData((global::Collectable*) m_pPtr) + 4);
			}
			set
			{
				*(int*) ((byte*) Module1.GetCollectableData((global::Collectable*) m_pPtr) + 4) = value;
			}
		}

		public unsafe int CellY
		{
			get
			{
				return *(int*) ((byte*) Module1.GetCollectableData((global::Collectable*) m_pPtr) + 8);
			}
			set
			{
				*(int*) ((byte*) Module1.GetCollectableData((global::Collectable*) m_pPtr) + 8) = value;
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

		/// <summary>
		/// Null until the item joins a chamber's Collectables list; CellX and CellY read through
		/// it.
		/// </summary>
		internal unsafe void* m_pPtr;
		internal abstract unsafe void* Construct();
	}

	public partial class Treasure : Collectable
	{
		public enum Color
		{
			Blue,
			Cyan,
			Green,
			Purple,
			Red,
			White,
			Yellow
		}

		public Color TresureColor
		{
			get
			{
				return m_Color;
			}
		}

		protected Color m_Color;
	}
}
