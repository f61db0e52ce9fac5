/*
 * Splits delimited text into records of fields. Load reads the whole file, makes sure it ends with
 * a line break and passes it to Deserialize, and a missing file yields one record holding one
 * empty field. Deserialize splits at commas and line breaks, but keeps a [ ] or { } group,
 * delimiters included, as one field.
 */
using System;
using System.IO;
using System.Collections.Generic;

public class CSV {

	/// <summary>
	/// Use '\n' instead of "\n" for line delimiter.
	/// </summary>
	/// <param name="source">
	/// A <see cref="System.String"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.String[][]"/>
	/// </returns>
	private static string[][] Deserialize(string source)
	{			
		// remove anything that the source might not start with
		bool inBracket = false;
		bool inBrace = false;
		List<string[]> records = new List<string[]>();
		bool recordEnded = false;
		string field = "";
		List<string> fields = new List<string>();
		for(int i=0; i < source.Length; i++)
		{
            // The last character is treated as a delimiter and never appended, so it must be a
            // line break.
            if (source[i] == ',' || source[i] == '\n' || source[i] == '[' || source[i] == ']' || source[i] == '{' || source[i] == '}' || i+1 == source.Length)
			{
				// Inside a group every delimiter is kept. Only a closing bracket or brace ends it.
				if(inBracket || inBrace)
				{
					field += source[i];
					// A closed group becomes a field and also ends the record: "x,[1,2]\n" gives
					// ["x","[1,2]"].
					if(field.Length > 0 && source[i] == ']')
					{
						inBracket = false;
						fields.Add(field);
						field = "";
						recordEnded = true;
					}
					else if(field.Length > 0 && source[i] == '}')
					{
						inBrace = false;
						fields.Add(field);
						field = "";
						recordEnded = true;
					}
				}
				else
				{
					if(source[i] == '[')
					{
						inBracket = true;
						field += source[i];
					}
					else if(source[i] == '{')
					{
						inBrace = true;
						field += source[i];
					}
					else if(field.Length > 0 && (source[i] == ',' || source[i] == '\n' || source[i] == ']' || source[i] == '}' || i+1 == source.Length))
					{
                        if (source[i] == ',' || source[i] == '\n' || source[i] == '}' || source[i] == ']' || i + 1 == source.Length)
                        {
                            fields.Add(field);
                            field = "";
                            // A record ends with its line.
                            recordEnded = source[i] == '\n' || i + 1 == source.Length;
                        }
                        else
                        {
                            field += source[i];
                        }
					}
					else if(source[i] == ']' || source[i] == '}')
					{
						recordEnded = true;
					}
				}
			}
			else
			{
				field += source[i];
			}
			
			if(recordEnded)
			{
				records.Add(fields.ToArray());
				field = "";
				fields = new List<string>();
				recordEnded = false;
			}
		}
		return records.ToArray();
	}
	
	public static string[][] Load(string absolutePath)
	{
		if(File.Exists(absolutePath))
		{
			StreamReader reader = null;
			string[][] output = null;
			try {
				reader = new StreamReader(new FileStream(absolutePath, FileMode.Open, FileAccess.Read));
				string input = reader.ReadToEnd();
				// A closing line break, so the last field ends at a delimiter like the others.
				output = Deserialize(input.EndsWith("\n") ? input : input + "\n");
			}
			finally {
				if (reader != null) reader.Close();
			}
			
			return output;
		}
		else
		{
			return new string[1][] { new string[] { "" } };				
		}
	}
}
