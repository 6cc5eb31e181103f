/*
 * Saves and loads player progress as one Base64 string in PlayerPrefs under SAVED_TAG. Save writes
 * an outer version number and then the V1Serializer record into a memory buffer; Load decodes the
 * string, checks that version and hands the rest back to V1Serializer. Exists and Load both treat
 * the default "NOPE" as meaning no save.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

public abstract class SavedProgress {
	public const int VERSION = 2;
	public const string SAVED_TAG = "PROGRESS";
	
	[DllImport("__Internal")]
	private static extern void IGSavedProgress_save(byte[] data, int data_sz);
	[DllImport("__Internal")]
	private static extern bool IGSavedProgress_exists();
	[DllImport("__Internal")]
	private static extern void IGSavedProgress_delete();
	[DllImport("__Internal")]
	private static extern void IGSavedProgress_init();
	[DllImport("__Internal")]
	private static extern int IGSavedProgress_length();
	[DllImport("__Internal")]
	private static extern int IGSavedProgress_read(byte[] data, int data_sz);

	public static void Save(Avatar model)
	{
		// write the data
		using(BinaryWriter fp = new BinaryWriter(new MemoryStream())) {			
			fp.Write(VERSION);
			
			// For super backwards compat
			new V1Serializer().Serialize(fp, model);
			
			// GetBuffer returns the whole internal buffer, which can be longer than what was
			// written, so only Length bytes are encoded.
			byte[] data = ((MemoryStream) fp.BaseStream).GetBuffer();			
			string data_base64n   = Convert.ToBase64String(data, 0, (int) fp.BaseStream.Length);
			UnityEngine.PlayerPrefs.SetString(SAVED_TAG, data_base64n);
		}
	}
	
	public static void Load(Avatar model) 
	{
		byte[] data = null;
		string data_base64n = UnityEngine.PlayerPrefs.GetString(SAVED_TAG, "NOPE");
		if (data_base64n == "NOPE") {
			throw new Exception("Attempted to load saved progress that does not exist.");			
		}		
		// A string that is not valid Base64 makes FromBase64String throw FormatException before
		// any version check.
		data = Convert.FromBase64String(data_base64n);
		
		using(BinaryReader fp = new BinaryReader(new MemoryStream(data))) {
			// Read versioning information
			int version = fp.ReadInt32();
			if (version == 1) {
			} else if (version == 2) {
				new V1Serializer().Deserialize(fp, model);
			} else {
				// Any version other than 1 and 2 throws; version 2 hands the rest of the stream to
				// V1Serializer.
				throw new Exception("Unreocgonised save version: " + version);
			}
        }
	}
	
	public static bool Exists() 
	{
		bool retVal = false;
		retVal = UnityEngine.PlayerPrefs.GetString(SAVED_TAG, "NOPE") != "NOPE";
		return retVal;
	}
	
	public static void Delete()
	{
		UnityEngine.PlayerPrefs.DeleteKey(SAVED_TAG);
	}
}
