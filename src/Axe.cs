/*
 * Axe collectable: its engine record has kind 0 and colour 0.
 */
namespace GameEd
{
	public class Axe : Collectable
	{
		internal override unsafe void* Construct()
		{
			return Module1.NewCollectable(0, 0);
		}
	}
}
