/*
 * Every call loads and parses the asset again, with no caching, and walks the public fields of T
 * once per row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

// Resources XML "<Root><Row><FieldName>value</FieldName>...</Row>...</Root>": each child of the root is one T, public fields filled by child element (or attribute) name.
public static class XmlParser
{
	public static List<T> Read<T>(string _path, bool _isEncrypted = false, bool _isLog = false, bool _isCache = false) where T : new()
	{
		List<T> list = new List<T>();
		// Resources.Load gives null for a missing path, so .text then throws; malformed XML makes
		// XDocument.Parse throw.
		XDocument doc = XDocument.Parse(Resources.Load<TextAsset>(_path).text);
		FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);

		foreach (XElement row in doc.Root.Elements())
		{
			T item = new T();
			foreach (FieldInfo field in fields)
			{
				XElement element = row.Element(field.Name);
				XAttribute attribute = row.Attribute(field.Name);
				// A field with neither a child element nor an attribute keeps the value T's
				// constructor gave it.
				if (element == null && attribute == null)
				{
					continue;
				}

				// A child element wins over an attribute of the same name.
				string value = element != null ? element.Value : attribute.Value;
				// Enums parse by exact member name; other values go through Convert.ChangeType
				// with invariant culture, so "1.5" reads as 1.5 on any device locale.
				field.SetValue(item, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value) : Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
			}
			list.Add(item);
		}
		return list;
	}
}
