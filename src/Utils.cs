/*
 * Turns XML config assets into lists of objects by reflection: LoadXML maps each attribute onto a
 * member, and Parse converts its text, recursing for array elements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

public static class Utils {

	/// <summary>
	/// Reads the config Resources/<path>: every child element of the root is one item, every
	/// attribute sets the public field or property of the same name. Empty when the asset is missing.
	/// </summary>
	public static List<T> LoadXML<T>(string path) where T : new(){
		List<T> list = new List<T>();
		TextAsset asset = Resources.Load<TextAsset>(path);
		if(asset == null){
			return list;
		}
		const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
		foreach(XElement element in XDocument.Parse(asset.text).Root.Elements()){
			T item = new T();
			foreach(XAttribute attr in element.Attributes()){
				string name = attr.Name.LocalName;
				// An exact-case property is tried first, then a field; a name matching neither
				// falls back to the case-insensitive search below.
				MemberInfo member = (MemberInfo)typeof(T).GetProperty(name, flags) ?? typeof(T).GetField(name, flags);
				if(member == null){
					member = typeof(T).GetMembers(flags).FirstOrDefault(m => (m is PropertyInfo || m is FieldInfo)
						&& string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
				}
				// An attribute that matches no public field or property is skipped silently.
				if(member is PropertyInfo property){
					property.SetValue(item, Parse(property.PropertyType, attr.Value));
				}else if(member is FieldInfo field){
					field.SetValue(item, Parse(field.FieldType, attr.Value));
				}
			}
			list.Add(item);
		}
		return list;
	}

	private static object Parse(Type type, string text){
		if(type.IsArray){
			// Arrays are comma lists: empty entries are dropped and each part is trimmed, so "3,
			// 5,,7" gives {3, 5, 7}.
			string[] parts = text.Split(new[]{ ',' }, StringSplitOptions.RemoveEmptyEntries);
			Array array = Array.CreateInstance(type.GetElementType(), parts.Length);
			for(int i = 0; i < parts.Length; i++){
				array.SetValue(Parse(type.GetElementType(), parts[i].Trim()), i);
			}
			return array;
		}
		if(type.IsEnum){
			return Enum.Parse(type, text, true);
		}
		if(type == typeof(bool)){
			return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
		}
		// Invariant culture keeps "0.5" a half on devices whose locale uses a decimal comma; text
		// that does not convert throws out of LoadXML.
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}
