/*
 * Treasure collectable: its engine record has kind 2 and carries the given colour.
 */
namespace GameEd
{
	public partial class Treasure
	{
		public Treasure
		(
			Color color
		)
		{
			m_Color = color;
		}

		internal override unsafe void* Construct()
		{
			return Module1.NewCollectable(2, (int) m_Color);
		}
	}
}
