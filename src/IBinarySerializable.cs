/*
 * A type that writes itself to a BinaryWriter and reads itself back from a BinaryReader.
 */
using System.IO;

public interface IBinarySerializable {
	void SerializeToBinary(BinaryWriter output);
	void DeserializeFromBinary(BinaryReader input);
}
