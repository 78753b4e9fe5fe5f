/*
 * Builds typed rows from tab-separated text tables, setting each property by reflection from the
 * column of the same name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 数据表行的基类
/// </summary>
public class DataModel
{
    /// <summary>
    /// 读Resources/Data/行类型名.txt：制表符分隔，首行是属性名
    /// </summary>
    public static List<T> Load<T>() where T : DataModel, new()
    {
        // Splitting on both \r and \n with RemoveEmptyEntries handles CRLF files and drops blank
        // lines. The file must have at least a header line.
        string[] lines = Resources.Load<TextAsset>("Data/" + typeof(T).Name).text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        string[] names = lines[0].Split('\t');
        List<T> rows = new List<T>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            T row = new T();
            for (int j = 0; j < names.Length; j++)
            {
                // Each header must match a public property name, and each row needs at least as
                // many cells as there are headers.
                PropertyInfo property = typeof(T).GetProperty(names[j]);
                Type type = property.PropertyType;
                // Enum cells parse by member name or number. Other cells convert with the
                // invariant culture, so decimals use a dot. For example, a header Num, Unlock and
                // a row 1, 300 gives Num 1 and Unlock 300.
                property.SetValue(row, type.IsEnum ? Enum.Parse(type, cells[j]) : Convert.ChangeType(cells[j], type, CultureInfo.InvariantCulture));
            }
            rows.Add(row);
        }
        return rows;
    }
}
