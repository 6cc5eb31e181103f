using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class ColorAux
{
	public static Color ColorFromHex(int rrggbb)
	{
		return Util.GetColour(rrggbb);
	}
}

public static class Vector2Aux
{
	public static float Magnitude(Vector2 v)
	{
		return v.magnitude;
	}
}

public static class TypeAux
{
	/// <summary>
	/// The type of that full name in the first loaded assembly that has one, or null.
	/// </summary>
	public static Type GetFirstTypeFromAllAssemblies(string name)
	{
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
			Type type = assembly.GetType(name);
			if (type != null) {
				return type;
			}
		}
		return null;
	}
}

/// <summary>
/// Reads a StringReader a token at a time: a token is one character after any white space.
/// </summary>
public static class StringReaderAux
{
	public static void ParseWhitespace(StringReader fp)
	{
		while (fp.Peek() != -1 && char.IsWhiteSpace((char)fp.Peek())) {
			fp.Read();
		}
	}

	public static char PeekToken(StringReader fp)
	{
		ParseWhitespace(fp);
		return (char)fp.Peek();
	}

	public static char ConsumeToken(StringReader fp)
	{
		ParseWhitespace(fp);
		return (char)fp.Read();
	}

	/// <summary>
	/// A decimal number such as -12.5 or 3e2; throws if none stands next.
	/// </summary>
	public static float ParseNumber(StringReader fp)
	{
		ParseWhitespace(fp);
		StringBuilder sb = new StringBuilder();
		while (fp.Peek() != -1 && "+-.0123456789eE".IndexOf((char)fp.Peek()) >= 0) {
			sb.Append((char)fp.Read());
		}
		return float.Parse(sb.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
	}
}

/// <summary>
/// The big-endian and string forms of the game's binary assets, and the int and bool arrays of saved
/// progress (a count, then each value).
/// </summary>
public static class BinaryReaderAux
{
	private static byte[] ReadBE(BinaryReader fp, int count)
	{
		byte[] bytes = fp.ReadBytes(count);
		if (bytes.Length < count) {
			throw new EndOfStreamException();
		}
		if (BitConverter.IsLittleEndian) {
			Array.Reverse(bytes);
		}
		return bytes;
	}

	public static int ReadUInt16BE(BinaryReader fp)
	{
		return BitConverter.ToUInt16(ReadBE(fp, 2), 0);
	}

	public static uint ReadUInt32BE(BinaryReader fp)
	{
		return BitConverter.ToUInt32(ReadBE(fp, 4), 0);
	}

	public static float ReadSingleBE(BinaryReader fp)
	{
		return BitConverter.ToSingle(ReadBE(fp, 4), 0);
	}

	/// <summary>
	/// Bytes up to a NUL, which is consumed.
	/// </summary>
	public static string ReadCString(BinaryReader fp)
	{
		StringBuilder sb = new StringBuilder();
		for (byte b = fp.ReadByte(); b != 0; b = fp.ReadByte()) {
			sb.Append((char)b);
		}
		return sb.ToString();
	}

	/// <summary>
	/// A big-endian 16-bit byte count, then that many bytes of UTF-8.
	/// </summary>
	public static string ReadUTF(BinaryReader fp)
	{
		int length = ReadUInt16BE(fp);
		return Encoding.UTF8.GetString(fp.ReadBytes(length));
	}

	public static void ReadInt32Array(this BinaryReader fp, int[] array)
	{
		int count = fp.ReadInt32();
		for (int i = 0; i < count; i++) {
			array[i] = fp.ReadInt32();
		}
	}

	public static void ReadBoolArray(this BinaryReader fp, bool[] array)
	{
		int count = fp.ReadInt32();
		for (int i = 0; i < count; i++) {
			array[i] = fp.ReadBoolean();
		}
	}

	public static void Write(this BinaryWriter fp, int[] array)
	{
		fp.Write(array.Length);
		foreach (int value in array) {
			fp.Write(value);
		}
	}

	public static void Write(this BinaryWriter fp, bool[] array)
	{
		fp.Write(array.Length);
		foreach (bool value in array) {
			fp.Write(value);
		}
	}
}
