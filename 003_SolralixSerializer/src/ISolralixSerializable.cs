/*
 * DIO.Serialize calls Save then SaveContents, and Deserialize reads back through Restore then
 * RestoreContents, on the same stream.
 */
using System.IO;
namespace SolralixSerializer
{
	public interface ISolralixSerializable
	{
		void Save(object parent, TextWriter sw);
		void SaveContents(object parent, TextWriter sw);
		void Restore(object parent, TextReader sr);
		void RestoreContents(object parent, TextReader sr);
	}
}
