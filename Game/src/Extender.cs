/*
 * Serializes an object with DataContractSerializer into binary XML bytes and reads one back from
 * any offset in a byte array. Bytes from GetBytes come back through GetObject with the same type
 * and offset 0.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace BinarySerialization {
	/// <summary>
	/// Turns saved values (int[], SceneInfo[]) into bytes and back, as binary XML.
	/// </summary>
	public static class Extender {

		public static byte[] GetBytes(object obj) {
			using (MemoryStream stream = new MemoryStream()) {
				using (XmlDictionaryWriter writer = XmlDictionaryWriter.CreateBinaryWriter(stream)) {
					new DataContractSerializer(obj.GetType()).WriteObject(writer, obj);
				}
				// The array is taken after the writer is disposed, so all of its buffered output
				// is in the stream.
				return stream.ToArray();
			}
		}

		public static T GetObject<T>(byte[] bytes, int offset) {
			using (MemoryStream stream = new MemoryStream(bytes, offset, bytes.Length - offset))
			using (XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader(stream, XmlDictionaryReaderQuotas.Max)) {
				return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
			}
		}
	}
}
