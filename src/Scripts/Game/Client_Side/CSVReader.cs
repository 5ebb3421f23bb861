/*
 * Scans the text once, gathering characters into cells and cells into rows, then copies the rows
 * into an array as wide as the longest row.
 */
using System;
using System.Collections.Generic;
using System.Text;

// Splits CSV text into a grid indexed [column, row]; row 0 is the header.
// Quoted fields may hold commas, line breaks and doubled quotes. Missing cells are empty strings.
public static class CSVReader {
	public static string[,] SplitCsvGrid (string csvText) {
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		// any means the current line has begun, so text after the last line break still forms a
		// row, while a trailing break adds no empty row.
		bool quoted = false, any = false;
		string text = csvText ?? string.Empty;
		for (int i = 0; i < text.Length; i++) {
			char c = text[i];
			if (quoted) {
				if (c != '"')
					cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					cell.Append(text[++i]);
				else
					quoted = false;
			} else if (c == '"') {
				quoted = any = true;
			} else if (c == ',') {
				row.Add(cell.ToString());
				cell.Length = 0;
				any = true;
			} else if (c == '\n' || c == '\r') {
				// A CR LF pair counts as one break; a blank line in the middle becomes a row
				// holding one empty cell.
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					i++;
				row.Add(cell.ToString());
				rows.Add(row);
				row = new List<string>();
				cell.Length = 0;
				any = false;
			} else {
				cell.Append(c);
				any = true;
			}
		}
		if (any || cell.Length > 0) {
			row.Add(cell.ToString());
			rows.Add(row);
		}

		int width = 0;
		foreach (List<string> r in rows)
			width = Math.Max(width, r.Count);
		string[,] grid = new string[width, rows.Count];
		for (int y = 0; y < rows.Count; y++)
			for (int x = 0; x < width; x++)
				grid[x, y] = x < rows[y].Count ? rows[y][x] : string.Empty;
		return grid;
	}
}
