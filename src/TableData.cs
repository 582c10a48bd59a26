using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// One data table read from Resources/Tables/&lt;name&gt;.csv, shared by the *Table classes. The
/// first row names the columns; every other row is one entry, found by the values of its key
/// columns ("idx", or "idx" and "level"). Fields may be quoted to hold commas ("" is a quote).
/// A missing row reads as null text and 0 numbers.
/// </summary>
public class TableData
{
	private Dictionary<string, int> m_columns = new Dictionary<string, int>();
	private List<string[]> m_rows = new List<string[]>();
	private Dictionary<string, string[]> m_rowByKey = new Dictionary<string, string[]>();

	private static Dictionary<string, TableData> s_tables = new Dictionary<string, TableData>();

	/// <summary>
	/// The table as last loaded, loaded on first use; null when the file is missing.
	/// </summary>
	public static TableData Get(string name, params string[] keyColumns)
	{
		TableData table;
		if (!s_tables.TryGetValue(name, out table) || table == null)
			table = Reload(name, keyColumns);
		return table;
	}

	/// <summary>
	/// Reads the file again; null when it is missing.
	/// </summary>
	public static TableData Reload(string name, params string[] keyColumns)
	{
		TableData table = Load(name, keyColumns);
		s_tables[name] = table;
		return table;
	}

	private static TableData Load(string name, params string[] keyColumns)
	{
		TextAsset asset = Resources.Load<TextAsset>("Tables/" + name);
		if (asset == null)
		{
			Debug.LogError("Table not found: Tables/" + name);
			return null;
		}

		return new TableData(asset.text, keyColumns);
	}

	private TableData(string csv, string[] keyColumns)
	{
		List<string[]> lines = Parse(csv);

		string[] header = lines[0];
		for (int i = 0; i < header.Length; ++i)
			m_columns[header[i].Trim()] = i;

		for (int i = 1; i < lines.Count; ++i)
		{
			string[] row = lines[i];
			m_rows.Add(row);

			string[] keyValues = new string[keyColumns.Length];
			for (int k = 0; k < keyColumns.Length; ++k)
				keyValues[k] = Cell(row, keyColumns[k]);

			m_rowByKey[string.Join(",", keyValues)] = row;
		}
	}

	/// <summary>
	/// The column's text in the row whose key columns hold the given values, or null.
	/// </summary>
	public string Text(string column, params object[] key)
	{
		string[] row;
		if (!m_rowByKey.TryGetValue(Key(key), out row))
			return null;

		return Cell(row, column);
	}

	public int Int(string column, params object[] key)
	{
		string value = Text(column, key);
		if (string.IsNullOrEmpty(value))
			return 0;

		return int.Parse(value, CultureInfo.InvariantCulture);
	}

	public long Long(string column, params object[] key)
	{
		string value = Text(column, key);
		if (string.IsNullOrEmpty(value))
			return 0;

		return long.Parse(value, CultureInfo.InvariantCulture);
	}

	public float Float(string column, params object[] key)
	{
		string value = Text(column, key);
		if (string.IsNullOrEmpty(value))
			return 0;

		return float.Parse(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The column's text in the first row whose findColumn holds value (a lookup by another
	/// column than the key), or null.
	/// </summary>
	public string TextWhere(string column, string findColumn, object value)
	{
		string wanted = Key(value);
		foreach (string[] row in m_rows)
		{
			if (Cell(row, findColumn) == wanted)
				return Cell(row, column);
		}

		return null;
	}

	/// <summary>
	/// Every row's value of the column, in file order.
	/// </summary>
	public ArrayList Column(string column)
	{
		ArrayList list = new ArrayList();
		foreach (string[] row in m_rows)
			list.Add(Cell(row, column));

		return list;
	}

	private string Cell(string[] row, string column)
	{
		int i = m_columns[column];
		return i < row.Length ? row[i] : string.Empty;
	}

	private static string Key(params object[] values)
	{
		string[] parts = new string[values.Length];
		for (int i = 0; i < values.Length; ++i)
			parts[i] = System.Convert.ToString(values[i], CultureInfo.InvariantCulture);

		return string.Join(",", parts);
	}

	/// <summary>
	/// Splits the text into rows of fields; blank lines are skipped.
	/// </summary>
	private static List<string[]> Parse(string csv)
	{
		List<string[]> rows = new List<string[]>();
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		bool lineHasText = false;

		for (int i = 0; i < csv.Length; ++i)
		{
			char c = csv[i];

			if (quoted)
			{
				if (c == '"' && i + 1 < csv.Length && csv[i + 1] == '"')
				{
					field.Append('"');
					++i;
				}
				else if (c == '"')
					quoted = false;
				else
					field.Append(c);
				continue;
			}

			if (c == '"')
			{
				quoted = true;
				lineHasText = true;
			}
			else if (c == ',')
			{
				fields.Add(field.ToString());
				field.Length = 0;
				lineHasText = true;
			}
			else if (c == '\n')
			{
				if (lineHasText || field.Length > 0)
				{
					fields.Add(field.ToString());
					rows.Add(fields.ToArray());
				}
				fields.Clear();
				field.Length = 0;
				lineHasText = false;
			}
			else if (c != '\r')
			{
				field.Append(c);
			}
		}

		if (lineHasText || field.Length > 0)
		{
			fields.Add(field.ToString());
			rows.Add(fields.ToArray());
		}

		return rows;
	}
}
