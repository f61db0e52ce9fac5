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
		bool shouldBeginBracket = false;
		bool shouldBeginBrace = false;
		List<string[]> records = new List<string[]>();
		bool delimeterHit = false;
		string newString = "";
		List<string> array = new List<string>();
		for(int i=0; i < source.Length; i++)
		{
            if (source[i] == ',' || source[i] == '\n' || source[i] == '[' || source[i] == ']' || source[i] == '{' || source[i] == '}' || i+1 == source.Length)
			{
				if(shouldBeginBracket || shouldBeginBrace)
				{
					newString += source[i];
					if(newString.Length > 0 && source[i] == ']')
					{
						shouldBeginBracket = false;
						array.Add(newString);
						newString = "";
						delimeterHit = true;
					}
					else if(newString.Length > 0 && source[i] == '}')
					{
						shouldBeginBrace = false;
						array.Add(newString);
						newString = "";
						delimeterHit = true;
					}
				}
				else
				{
					if(source[i] == '[')
					{
						shouldBeginBracket = true;
						newString += source[i];
					}
					else if(source[i] == '{')
					{
						shouldBeginBrace = true;
						newString += source[i];
					}
					else if(newString.Length > 0 && (source[i] == ',' || source[i] == '\n' || source[i] == ']' || source[i] == '}' || i+1 == source.Length))
					{
                        if (source[i] == ',' || source[i] == '\n' || source[i] == '}' || source[i] == ']' || i + 1 == source.Length)
                        {
                            array.Add(newString);
                            newString = "";
                            // A record ends with its line.
                            delimeterHit = source[i] == '\n' || i + 1 == source.Length;
                        }
                        else
                        {
                            newString += source[i];
                        }
					}
					else if(source[i] == ']' || source[i] == '}')
					{
						delimeterHit = true;
					}
				}
			}
			else
			{
				newString += source[i];
			}
			
			if(delimeterHit)
			{
				records.Add(array.ToArray());
				newString = "";
				array = new List<string>();
				delimeterHit = false;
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
