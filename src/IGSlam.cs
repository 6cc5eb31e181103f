/*
 * Loads an animation description from a base64-encoded text asset. The data holds a fixed header
 * (size, frame rate, layer count, length), a table of image names loaded as GUIImages, a table of
 * sound names loaded as Sounds, and an instruction list that IGSlamInstruction decodes in stream
 * order. All multi-byte header fields except the signature are big-endian. Load wraps the
 * constructor and reuses an instance when Resource.CacheFetch returns one for the path.
 */
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public class IGSlam : Resource
{
    public int width;
    public int height;
    public int fps;
    public int layer_count;
    public GUIImage[] images;
    public Sound[] sounds;
    public string[] image_paths;
    public int instruction_count;
    public IGSlamInstruction[] instructions;
    public int length;
    
    public IGSlam(string path)
    {
        TextAsset asset = (TextAsset)ResourceManager.GetAsset(path);
        // The whole asset text is base64, so it is decoded to bytes first and the reader walks the
        // binary layout in memory.
        BinaryReader reader = new BinaryReader(new MemoryStream(Convert.FromBase64String(asset.text)));
        int signature;
        // The signature is read with ReadInt32, which is little-endian, unlike the big-endian
        // fields after it. A mismatch aborts construction.
        if((signature = reader.ReadInt32()) != 0x6D616C73)
        {
            throw new Exception("Signature '" + signature + "' is incorrect. Should be '0x6D616C73' (little endian 'slam' in ascii)");
        }
        width = BinaryReaderAux.ReadUInt16BE(reader);
        height = BinaryReaderAux.ReadUInt16BE(reader);
        fps = reader.Read();
        layer_count = BinaryReaderAux.ReadUInt16BE(reader);
        length = BinaryReaderAux.ReadUInt16BE(reader);
        
        int image_count = BinaryReaderAux.ReadUInt16BE(reader);
        images = new GUIImage[image_count];
        image_paths = new string[image_count];
        for(int i = 0; i < image_count; i++)
        {
            image_paths[i] = BinaryReaderAux.ReadUTF(reader);
            // Only the file name is kept. For "a/b/walk.png", Substring drops everything up to the
            // last slash and Replace removes ".png", leaving "walk" as the load key. With no
            // slash, LastIndexOf returns -1 and Substring(0) keeps the whole string.
            int slash = image_paths[i].LastIndexOf('/');
            image_paths[i] = image_paths[i].Substring(slash + 1);
            image_paths[i] = image_paths[i].Replace(".png", "");
            images[i] = GUIImage.Load(image_paths[i]);
        }
        
        int sound_count = BinaryReaderAux.ReadUInt16BE(reader);
        sounds = new Sound[sound_count];
        for(int i = 0; i < sound_count; i++)
        {
            string sound_path = BinaryReaderAux.ReadUTF(reader);
            int slash = sound_path.LastIndexOf('/');
            sound_path = sound_path.Substring(slash + 1);
            // Both extensions are stripped, so either audio format maps to an extension-less key.
            sound_path = sound_path.Replace(".mp3", "");
            sound_path = sound_path.Replace(".wav", "");
            sounds[i] = Sound.Load(sound_path);
        }
        
        instruction_count = (int)BinaryReaderAux.ReadUInt32BE(reader);
        instructions = new IGSlamInstruction[instruction_count];
        // Each instruction receives its own index and the array being filled, so OP_ATTRIBUTES2
        // can copy from an earlier entry that is already decoded. For that reason they must be
        // built in order.
        for(int i = 0; i < instruction_count; i++)
        {
            instructions[i] = new IGSlamInstruction(reader, i, instructions);
        }
    }
    
    public static IGSlam Load(string path)
    {
        // The cache key is the path prefixed with "slam.". On a miss, a new instance is built and
        // stored under that key.
        string key = "slam." + path;
        IGSlam slam = null;
        if((slam = (IGSlam)Resource.CacheFetch(key)) == null)
        {
            slam = new IGSlam(path);
            Resource.CacheStore(key, slam);
        }
        return slam;
    }
}
