/*
 * Torch collectable: its engine record has kind 3 and colour 0.
 */
namespace GameEd
{
	public class Torch : Collectable
	{
		internal override unsafe void* Construct()
		{
			return Module1.NewCollectable(3, 0);
		}
	}
}
