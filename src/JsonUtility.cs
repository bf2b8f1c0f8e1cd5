/*
 * Reads typed values from dictionaries produced by JSON decoding and logs their contents. GetData
 * returns false, with the type's default, when the key is missing, when the value is null for a
 * non-nullable value type, or when the types do not match. Primitive values are converted with
 * Convert.ChangeType. Every failure logs and dumps the whole dictionary, and DumpLog recurses into
 * nested collections with extra indentation.
 */
using System;
using System.Collections;
using UnityEngine;

public class JsonUtility
{
	/// <summary>
	/// For an int target, a long 5 converts to 5, a double 5.7 converts to 6, and a string "5"
	/// fails the type check and returns 0.
	/// </summary>
	public static bool GetData(Type t, IDictionary data, object key, out object ret)
	{
		bool bOk = false;

		// Activator gives 0 for int, while int? produces a boxed null.
		object defaultValue = GetDefaultValue(t);
		ret = defaultValue;

		try
		{
			if (data.Contains(key))
			{
				Type tValue;
				// For int? the target is int, so the primitive conversion produces the underlying
				// type.
				if(IsNullable(t))
				{
					tValue = Nullable.GetUnderlyingType(t);
				}
				else
				{
					tValue = t;
				}

				object value = data[key];
				if (value == null)
				{
					if (!t.IsValueType || IsNullable(t))
					{
						ret = value;
						bOk = true;
					}
					else
					{
						Debug.LogWarning("JsonUtility#GetData value is null. needType=" + t.ToString() + " key=[" + key + "]");
					}

				}
				else
				{
					Type vt = value.GetType();

					// int -> longなどの変換が向こうからは生成されるので
					if( tValue.IsPrimitive && vt.IsPrimitive )
					{
						// An out-of-range value such as a long too large for int throws
						// OverflowException, which the catch below turns into the default.
						ret = Convert.ChangeType(value, tValue);
						bOk = true;
					}
					else if (!tValue.IsAssignableFrom(vt))
					{
						Debug.LogWarning("JsonUtility#GetData not match type. needType=" + t.ToString() + " valueType=" + vt.ToString() + " key=[" + key + "]");
					}
					else
					{
						ret = value;
						bOk = true;
					}
				}
			}
			else
			{
				Debug.LogWarning("JsonUtility#GetData not found key=[" + key + "]");
			}
		}
		catch (Exception e)
		{
			ret = defaultValue;
			Debug.LogWarning("JsonUtility#GetData fail type=" + t + " key=[" + key + "] e=" + e);
		}

		if (!bOk)
		{
			Debug.Log("JsonUtility#GetData fail type=" + t + "  key=[" + key + "]");
			DumpLog(data);
		}

		return bOk;
	}
	public static object GetDefaultValue(Type t)
	{

		return t.IsValueType ? Activator.CreateInstance(t) : null;

	}
	public static bool IsNullable(Type t)
	{

		return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>);

	}


	public static bool GetData<T>(IDictionary data, object key, out T ret)
	{
		object oret;
		bool r = GetData(typeof(T), data, key, out oret);
		// oret holds either T's default or a value checked or converted to T's type, so the cast
		// matches.
		ret = (T)oret;
		return r;
	}

	public static void DumpLog(ICollection data, string left = "")
	{
		// An empty prefix marks the top-level call, which gets START/END banners; nested calls
		// pass an indented prefix.
		bool fStart = left.Length == 0;

		Debug.Log(left + (fStart ? "===== START =========================" : "----- start -------------------------"));
		if (data == null)
		{
			// ないんだったらcontinue
		}
		else if (data is IDictionary)
		{
			foreach (DictionaryEntry pair in (IDictionary)data)
			{
				string dataString = left + "  key[" + pair.Key + "] = [" + pair.Value + "] ";

				if (pair.Value != null)
				{
					dataString += pair.Value.GetType();
				}
				else
				{
					dataString += "null";
				}

				Debug.Log(dataString);

				// Strings are not ICollection, so they are printed and not recursed into.
				if (pair.Value is ICollection)
				{
					string childLeft = left + "    ";
					DumpLog((ICollection)pair.Value, childLeft);
				}
			}
		}
		else
		{
			int idx = 0;
			foreach (object item in data)
			{
				string dataString = left + "  " + idx + " = [" + item + "] ";

				if (item != null)
				{
					dataString += item.GetType().ToString();
				}
				else
				{
					dataString += "null";
				}

				Debug.Log(dataString);

				if (item is ICollection)
				{
					string childLeft = left + "    ";
					DumpLog((ICollection)item, childLeft);
				}

				idx++;
			}
		}
		Debug.Log(left + (fStart ? "====== END ========================" : "----- end -------------------------"));
	}

	/// <summary>
	/// Only checks that the key exists, so a key with a null value counts; an exception is logged
	/// and gives false.
	/// </summary>
	public static bool IsKeyData(IDictionary data, object key)
	{
		bool bOk = false;
		try
		{
			if (data.Contains(key))
			{
				bOk = true;
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("JsonUtility#GetData fail type= key=[" + key + "] e=" + e);
		}
		return bOk;
	}

}
