using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// The module's managed part; the engine's calls stand in stubs/.
/// </summary>
internal static unsafe partial class Module1
{
	/// <summary>
	/// Writes one KVL tag: a byte 0 for a null tag, else a byte 1 followed by the tag as the
	/// formatter serialises it.
	/// </summary>
	internal static void WriteTag(FileStream fs, BinaryFormatter bfmtr, object objTag)
	{
		fs.WriteByte((byte) ((objTag == null) ? 0 : 1));

		if (objTag != null)
			bfmtr.Serialize(fs, objTag);
	}
}
