/*
 * Turns CSV text into a list of T objects. Load splits off the header row and drops blank and
 * "end" header names. ParseLine then pairs each later row's cells with those names by position and
 * gives the dictionary to T.Load, which fills matching properties. All returns the result of the
 * last Load and is null before any Load call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

public class CSV2Class<T> where T : CSV2ClassBase, new()
{
	protected List<T> masters;
	public List<T> All
	{
		get
		{
			return this.masters;
		}
	}

	/// <summary>
	/// Matches only commas followed by an even number of quotes up to the line end, so a comma
	/// inside a quoted cell does not split it; the quote marks themselves stay in the cell text.
	/// </summary>
	private static string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
	
	public CSV2Class()
	{

	}

	public void Load(string strCSV)
	{
		// Carriage returns are removed so Windows line ends do not stick to the last cell, and the
		// appended newline leaves a final empty line that ParseLine skips.
		var csv = strCSV.Trim().Replace("\r", string.Empty) + "\n";
		var lines = csv.Split('\n').ToList();
		var headerElements = Regex.Split(lines[0], SPLIT_RE).ToList();
		lines.RemoveAt(0);

		for (int i = 0; i < headerElements.Count; i++)
		{
			if (string.IsNullOrEmpty(headerElements[i]) || string.Compare(headerElements[i].ToLower(), "end") == 0)
			{
				headerElements.RemoveAt(i--);
			}
		}

		this.masters = new List<T>();

		foreach (var line in lines)
		{
			this.ParseLine(line, headerElements);
		}
	}

	private void ParseLine(string line, List<string> headerElements)
	{
		string[] csvList = Regex.Split(line, SPLIT_RE);
		string[] elements = new string[headerElements.Count];

		// A row with no separating comma, including a blank line, splits into one cell and is
		// skipped.
		if (csvList.Length == 1)
		{
			return;
		}

		// Cells missing at the end of a short row are empty.
		for (int i = 0; i < headerElements.Count; i++)
		{
			elements[i] = i < csvList.Length ? csvList[i] : string.Empty;
		}

		Dictionary<string, string> dic = new Dictionary<string, string>();

		for (int i = 0; i < headerElements.Count; i++)
		{
			// Two header cells with the same name would make Dictionary.Add throw an
			// ArgumentException on the first data row.
			dic.Add(headerElements[i], elements[i]);
		}

		var t = new T();
		t.Load(dic);

		if (t != null)
		{
			this.masters.Add(t);
		}
	}
}
