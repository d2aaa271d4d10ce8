/*
 * Sword collectable: its engine record has kind 1 and colour 0.
 */
namespace GameEd
{
	public class Sword : Collectable
	{
		internal override unsafe void* Construct()
		{
			return Module1.NewCollectable(1, 0);
		}
	}
}
