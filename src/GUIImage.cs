/*
 * Image that is a region of a texture, given by a u and v range and a pixel size, built either
 * from values or from a base64 TextAsset. Load keeps instances in the Resource cache under
 * "Image." plus the name, the same key Store uses, so repeated loads of a name share one object.
 */
using System;

using System.IO;
using UnityEngine;

public partial class GUIImage : Resource
{
	public GUIImage(string name, Texture texture, float u0, float u1, float v0, float v1, float width, float height)
	{
		m_name = texture.name;
		m_texture = texture;
		m_texcoord_u[0] = u0;
		m_texcoord_u[1] = u1;
		m_texcoord_v[0] = v0;
		m_texcoord_v[1] = v1;
		m_frame.width = width;
		m_frame.height = height;
	}

	public GUIImage(TextAsset asset)
	{
		m_name = asset.name;

		// The decoded bytes hold a ReadCString string naming the texture asset, then six
		// big-endian floats: u0, u1, v0, v1, width, height.
		using(BinaryReader stream = new BinaryReader(new MemoryStream(Convert.FromBase64String(asset.text))))
		{
			m_texture = (Texture)ResourceManager.GetAsset(BinaryReaderAux.ReadCString(stream));
			m_texcoord_u[0] = BinaryReaderAux.ReadSingleBE(stream);
			m_texcoord_u[1] = BinaryReaderAux.ReadSingleBE(stream);
			m_texcoord_v[0] = BinaryReaderAux.ReadSingleBE(stream);
			m_texcoord_v[1] = BinaryReaderAux.ReadSingleBE(stream);
			m_frame.width = BinaryReaderAux.ReadSingleBE(stream);
			m_frame.height = BinaryReaderAux.ReadSingleBE(stream);
		}
	}

	public static GUIImage Load(string name)
	{
		GUIImage image = null;

		string cache_key = "Image." + name;

		if ((image = (GUIImage)Resource.CacheFetch(cache_key)) == null)
		{
			// Names beginning with "image." are decoded as image description assets; any other
			// name is loaded as a texture.
			if (name.IndexOf("image.") == 0)
			{
				image = new GUIImage(ResourceManager.GetAsset(name) as TextAsset);
			}
			else
			{
				image = new GUIImage(ResourceManager.GetAsset(name) as Texture);
			}

			Resource.CacheStore(cache_key, image);
		}

		return image;
	}

	public static void Store(string key, GUIImage val)
	{
		key = "Image." + key;
		Resource.CacheStore(key, val);
	}

	public Texture Texture
	{
		get { return m_texture; }
	}
	public float PixelHeight
	{
		get { return m_frame.height; }
	}
	public float PixelWidth
	{
		get { return m_frame.width; }
	}
	public float Width
	{
		// Pixel size divided by FTRuntime.SCALE; 128 pixels with a scale of 2 gives 64.
		get { return m_frame.width / FTRuntime.SCALE; }
	}
	public float Height
	{
		get { return m_frame.height / FTRuntime.SCALE; }
	}

	public float[] UTexcoords
	{
		get { return m_texcoord_u; }
	}
	public float[] VTexcoords
	{
		get { return m_texcoord_v; }
	}
	public string Name
	{
		get	{ return m_name; }
	}

	string				m_name;
	Texture				m_texture;
	Rect				m_frame;
	float[]				m_texcoord_u = new float[2];
	float[]				m_texcoord_v = new float[2];
}
