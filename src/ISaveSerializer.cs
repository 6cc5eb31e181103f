using System.IO;

/// <summary>
/// Writes and reads one version of the saved progress stream.
/// </summary>
public interface ISaveSerializer {
	void Serialize(BinaryWriter fp, Avatar model);
	void Deserialize(BinaryReader fp, Avatar model);
}
