// Holds all language specific text on a per-language basis, and provides an array with
// all the strings with indexes corresponding to integers provided within the code.

// IMPORTANT: THERE MUST BE SOME KIND OF INSTANCE OF THIS SCRIPT AVAILABLE PERMANENTLY
// ACROSS ALL LEVELS, SO THIS SHOULD GO IN THE MAIN MENU AS A GAME OBJECT OR PREFAB.

using System.IO;
using UnityEngine;

[System.Serializable]
public class LanguageHandler : MonoBehaviour
{
	[System.NonSerialized]
	public static bool forceLocale = false;

	[System.NonSerialized]
	public static SystemLanguage debugLocale;
	
	[System.NonSerialized]
	public static bool debugLocaleVerbose;
	
	[System.NonSerialized]
	public static bool debugLanguage;

	// Stores the system lanuage if it is valid, or forces English
	[System.NonSerialized]
	public static SystemLanguage currentLanguage;
	
	// Can you guess what is stored here?
	[System.NonSerialized]
	public static string[] languageText;

	// Returns the text stored for the given string ID
	public static string GetText ( int stringID )
	{
		// Only the upper bound is checked. IDs inside the 450-slot array but past the last row
		// read return null, not the marker.
		if (stringID >= languageText.Length)
		{
			return "!!";
		}
		else
		{
			if (debugLanguage)
				print("LanguageHandler: Received request for " + currentLanguage + " ID #" + stringID);
			
			return languageText[stringID];
		}
	}

	public virtual void Awake ()
	{
		// Afrikaans is the first SystemLanguage value, so an unset debugLocale holds it. Setting
		// debugLocale to any other language turns these trace logs on.
		if (debugLocale != SystemLanguage.Afrikaans)
			print("LanguageHandler.Awake()");

		InitLanguage();
	}

	// Call this once on game startup, and only if we're transitioning to a fresh level, not
	// from Retry or Next. Strings don't change between game starts, so no ned for the
	// memory overhead.
	public static void InitLanguage ()
	{
		if (debugLocale != SystemLanguage.Afrikaans)
			print("LanguageHandler.InitLanguage()");
		
		// Set the game to the language we're using
		SetLanguage();

		// Register the languageText strings
		ReadLanguageFile();
	}

	// Just default to this language if the Apple language is not suitable right now
	public static void SetLanguage ()
	{
		if (debugLocale != SystemLanguage.Afrikaans)
			print("LanguageHandler.SetLanguage()");
		
		// A forced locale is kept even if it has no column, and ReadLanguageFile then reads column
		// 0.
		if (!forceLocale)
			currentLanguage = Application.systemLanguage;
		else
			currentLanguage = debugLocale;
		
		if (debugLocale != SystemLanguage.Afrikaans)
			print("LanguageHandler.currentLanguage = " + currentLanguage);
			
		if(forceLocale)
			return;
		
		// This list must match the column mapping in ReadLanguageFile. A language added here
		// without a column still reads column 0.
		if ((Application.systemLanguage != SystemLanguage.English)
		        &&(Application.systemLanguage != SystemLanguage.French)
		        &&(Application.systemLanguage != SystemLanguage.Italian)
		        &&(Application.systemLanguage != SystemLanguage.German)
		        &&(Application.systemLanguage != SystemLanguage.Spanish)
		        &&(Application.systemLanguage != SystemLanguage.Japanese)
		        &&(Application.systemLanguage != SystemLanguage.Chinese)
		        &&(Application.systemLanguage != SystemLanguage.Korean))
		{
				currentLanguage = SystemLanguage.English;
		}

		if (debugLocale != SystemLanguage.Afrikaans)
			print("LanguageHandler.SetLanguage() - Failed Language qualification, fallback set to English");
	}

	// Manual language setter
	public static void SetLanguage ( SystemLanguage newLanguage )
	{
		if (debugLocale != SystemLanguage.Afrikaans)
			print("LanguageHandler.SetLanguage( explicit )");
		
		// There is no check against the supported list here, so an unmapped language reads column
		// 0.
		currentLanguage = newLanguage;
		
		// Read language file based again
		ReadLanguageFile();
	}

	
	// Registers all of the currently used language strings from the TEXT file into the global array
	public static void ReadLanguageFile ()
	{
		if (debugLocale != SystemLanguage.Afrikaans)
			print("LanguageHandler.ReadLanguageFile()");
		
		// IMPORTANT: All languages must be supported, all items and all headdress names(?)
		languageText = new string[450];

		// The file must be a TextAsset named LanguageText in a Resources folder. If Load finds
		// nothing, the cast gives null and reading .text throws. More than 450 rows after the
		// header also throws.
		TextReader reader = new StringReader(((TextAsset)Resources.Load("LanguageText")).text);
		string currentLine;

		string[] rowLanguages = null;

		// current index we've read up to in the Language
		int rowIndex = 0;
		
		currentLine = reader.ReadLine();

		// This counts which column of the languageText array we are on
		int columnIndex = 0;
		
		// Cells are tab separated in the order English, French, Italian, German, Spanish, Korean,
		// Japanese, Chinese. Any other language stays on column 0.
		if (currentLanguage == SystemLanguage.French)
			columnIndex = 1;

		if (currentLanguage == SystemLanguage.Italian)
			columnIndex = 2;

		if (currentLanguage == SystemLanguage.German)
			columnIndex = 3;

		if (currentLanguage == SystemLanguage.Spanish)
			columnIndex = 4;

		if (currentLanguage == SystemLanguage.Korean)
			columnIndex = 5;

		if (currentLanguage == SystemLanguage.Japanese)
			columnIndex = 6;

		if (currentLanguage == SystemLanguage.Chinese)
			columnIndex = 7;

		// Let's keep reading lines until we're out of lines in the stream
		while (currentLine != null)
		{
			// Read one line at a time
			currentLine = reader.ReadLine();

			// Have we read a line pass the end of the file?
			if (currentLine == null)
			{
				break;
			}
			else
			{
				// Add the line into our string array so we can extract the language rows
				rowLanguages = currentLine.Split("\t"[0]);

				// Debug stuff
				
				if (debugLocaleVerbose)
					print("LanguageHandler.ReadLanguageFile(). Row#" + rowIndex + ": " + currentLine + " (Length " + rowLanguages.Length + ")");

				// Put this word into the database, but only if there's a word in that cell
				if (columnIndex < rowLanguages.Length)
				{
					languageText[rowIndex] = rowLanguages[columnIndex];
				}
				else
				{
					// A row too short to reach this language's column gets the marker instead of
					// throwing. For example, a row with three cells read for German (column 3).
					languageText[rowIndex] = "..";
				}

				if (debugLocaleVerbose)
					print("LanguageHandler.ReadLanguageFile() Extracted word " + languageText[rowIndex] + " into languageText[" + rowIndex + "]");

				//Advance to the next word
				rowIndex++;
			}
		}

		if (debugLocale != SystemLanguage.Afrikaans)
			print("LanguageHandler.ReadLanguageFile() - Total languageText length = " + languageText.Length);

		// Close the stream, we're done
		reader.Close();
		
		// Forces a collection so the previous array and the file text can be reclaimed now.
		System.GC.Collect();
	}

	public virtual void Main ()
	{
	}
}
