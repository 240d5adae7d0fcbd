/*
 * Parses CSV text into rows of fields and calls the delegate once per row with its zero-based
 * index. Quoted fields may hold commas, newlines and doubled quotes, and carriage returns are
 * dropped everywhere.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

public class fgCSVReader
{
	public delegate void ReadLineDelegate(int line_index, List<string> line);
	public static void LoadFromFile(string file_name, ReadLineDelegate line_reader)
	{
		LoadFromString(File.ReadAllText(file_name), line_reader);
	}

	public static void LoadFromString(string file_contents, ReadLineDelegate line_reader)
	{
		int i=0, len = file_contents.Length;
		List<string> line = new List<string>();
		int line_index = 0;
		StringBuilder builder = new StringBuilder(string.Empty);
		bool inside_quote = false;

		while (i < len)
		{
			char c = file_contents[i++];
			switch (c)
			{
			case '"':
				if (!inside_quote)
				{
					inside_quote = true;
				}
				else
				{
					if (i == len)
					{
						inside_quote = false;
						line.Add(builder.ToString());
						builder.Length = 0;
						line_reader(line_index++, line);
						line.Clear();
					}
					else if (file_contents[i] == '"')
					{
						// Two quotes inside a quoted field give one literal quote, so "b""c"
						// yields b"c.
						builder.Append("\"");
						i++;
					}
					else
					{
						inside_quote = false;
					}
				}
				break;
			case '\r':
				break;
			case ',':
			case '\n':
				if (inside_quote)
				{
					builder.Append(c);
					break;
				}
				line.Add(builder.ToString());
				builder.Length = 0;
				if (c == '\n' || i == len)
				{
					// The same list instance is cleared after each callback, so a reader that
					// keeps a row must copy it.
					line_reader(line_index++, line);
					line.Clear();
				}
				break;
			default:
				builder.Append(c);
				break;
			}
		}

		// Flushes a last row that has no trailing newline; text ending in "\n" does not produce an
		// extra empty row.
		if (builder.Length > 0 || line.Count > 0)
		{
			line.Add(builder.ToString());
			line_reader(line_index, line);
		}
	}
}
