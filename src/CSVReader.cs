/*
 * Splits CSV text into a grid indexed [column, row]. The grid has one spare column beyond the
 * widest line and one spare row beyond the line count, and cells past a line's end stay null, so
 * callers read up to GetUpperBound - 1.
 */
using UnityEngine;

public class CSVReader
{
	static public string[,] SplitCsvGrid(string csvText)
	{
		string[] lines = csvText.Split('\n');

		int width = 0;
		for (int i = 0; i < lines.Length; i++)
		{
			string[] row = SplitCsvLine(lines[i]);
			if (row.Length > width)
				width = row.Length;
		}

		string[,] outputGrid = new string[width + 1, lines.Length + 1];
		for (int y = 0; y < lines.Length; y++)
		{
			string[] row = SplitCsvLine(lines[y]);
			for (int x = 0; x < row.Length; x++)
			{
				outputGrid[x, y] = row[x];
			}
		}
		return outputGrid;
	}

	static string[] SplitCsvLine(string line)
	{
		return line.TrimEnd('\r').Split(',');
	}
}
