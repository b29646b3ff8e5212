/*
 * Keeps string key-value pairs in a static dictionary and stores them in PlayerPrefs as one digit
 * string. Save joins the pairs with ':', prefixes the device's unique identifier, XORs the bytes
 * with a random eight-character key and writes each byte as three decimal digits. The key halves
 * go around the data, after a six-digit length. Load reverses this and rebuilds the dictionary,
 * and setters only change memory until Save runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class SaveData
{
	private static Dictionary<string, string> _values = new Dictionary<string, string>();

	public static void Load()
	{
		string code = PlayerPrefs.GetString("0");
		if (string.IsNullOrEmpty(code))
			return;
		code = Decode(code);
		BuildValues(code);
	}

	public static void Save()
	{
		string data = BuildDataString();
		// With no pairs nothing is written, so the previously stored string remains.
		if (string.IsNullOrEmpty(data))
			return;
		string[] key = RandomKey();
		data = Encode(data, key[0] + key[1]);
		PlayerPrefs.SetString("0", data);
		PlayerPrefs.Save();
	}

	public static void SetString(string name, string value)
	{
		if (_values.ContainsKey(name))
			_values[name] = value;
		else
			_values.Add(name, value);
	}

	public static void SetInt(string name, int value)
	{
		if (_values.ContainsKey(name))
			_values[name] = value.ToString();
		else
			_values.Add(name, value.ToString());
	}

	public static void SetFloat(string name, float value)
	{
		if (_values.ContainsKey(name))
			_values[name] = value.ToString();
		else
			_values.Add(name, value.ToString());
	}

	public static string GetString(string name)
	{
		if (!_values.ContainsKey(name))
			return null;
		return _values[name];
	}

	public static int GetInt(string name, int defaultValue)
	{
		if (!_values.ContainsKey(name))
			return defaultValue;
		return int.Parse(_values[name]);
	}

	public static float GetFloat(string name, float defaultValue)
	{
		if (!_values.ContainsKey(name))
			return defaultValue;
		return float.Parse(_values[name]);
	}

	private static void BuildValues(string data)
	{
		if (data == null)
		{
			_values.Clear();
			return;
		}
		// Pairs are flattened as key:value:key:value, so a key or value containing ':' shifts the
		// pairing; an odd item count discards everything.
		string[] items = data.Split(new char[] { ':' });
		if (items.Length % 2 != 0 || items == null)
		{
			_values.Clear();
			return;
		}
		for (int i = 0; i < items.Length; i += 2)
		{
			// Keys already in memory are kept, so values set before Load take precedence over
			// loaded ones.
			if (!_values.ContainsKey(items[i]))
				_values.Add(items[i], items[i + 1]);
		}
	}

	private static string BuildDataString()
	{
		string output = string.Empty;
		foreach (KeyValuePair<string, string> item in _values)
		{
			output += item.Key + ":" + item.Value + ":";
		}
		if (output.Length > 0)
			output = output.Remove(output.Length - 1);
		return output;
	}

	private static string[] RandomKey()
	{
		string[] key = new string[2];
		// Integer Random.Range excludes 126, so each character is in 32..125 and encodes to one
		// UTF-8 byte, giving an eight-byte key.
		for (int i = 0; i < 4; i++)
			key[0] += char.ConvertFromUtf32(Random.Range(32, 126));
		for (int i = 0; i < 4; i++)
			key[1] += char.ConvertFromUtf32(Random.Range(32, 126));
		return key;
	}

	private static string Decode(string code)
	{
		int i;
		int j;
		int len;
		List<byte> temp = new List<byte>();

		// The header counts the digits after itself: a 20-byte payload with the 8-byte key gives
		// 000084, and any other length rejects the save.
		len = int.Parse(code.Substring(0, 6));
		code = code.Remove(0, 6);
		if (len != code.Length)
			return null;

		// The key's 24 digits are the first 12 and the last 12, matching how Encode places the two
		// key halves.
		string key = code.Substring(0, 12) + code.Substring(code.Length - 12);
		code = code.Remove(0, 12);
		code = code.Remove(code.Length - 12);

		for (i = 0; i < key.Length; i += 3)
		{
			temp.Add(byte.Parse(key.Substring(i, 3)));
		}
		byte[] bKey = temp.ToArray();
		temp.Clear();
		for (i = 0; i < code.Length; i += 3)
		{
			temp.Add(byte.Parse(code.Substring(i, 3)));
		}
		byte[] source = temp.ToArray();


		for (i = 0, j = 0; i < source.Length; i++)
		{
			if (j >= bKey.Length)
				j = 0;
			source[i] ^= bKey[j];
			j++;
		}
		string data = Encoding.UTF8.GetString(source);
		string[] parts = data.Split(new char[] { ':' }, 2);

		if (parts == null || parts.Length != 2)
			return null;

		// A save written on another device fails this check, and Load then clears all values.
		if (parts[0] != SystemInfo.deviceUniqueIdentifier)
			return null;

		return parts[1];
	}

	private static string Encode(string code, string key)
	{
		code = SystemInfo.deviceUniqueIdentifier + ":" + code;

		int i;
		int j;
		int len;
		byte[] bCode = Encoding.UTF8.GetBytes(code);
		byte[] bKey = Encoding.UTF8.GetBytes(key);

		len = bCode.Length + bKey.Length;

		for (i = 0, j = 0; i < bCode.Length; i++)
		{
			if (j >= bKey.Length)
				j = 0;
			bCode[i] ^= bKey[j];
			j++;
		}

		string output = string.Empty;
		for (i = 0; i < bKey.Length / 2; i++)
		{
			output += bKey[i].ToString("000");
		}
		for (i = 0; i < bCode.Length; i++)
		{
			output += bCode[i].ToString("000");
		}
		for (i = bKey.Length / 2; i < bKey.Length; i++)
		{
			output += bKey[i].ToString("000");
		}

		return (len * 3).ToString("000000") + output;
	}
}
