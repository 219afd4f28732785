/*
 * Loads the saved DataContainer on Awake and writes it back as indented JSON on Save, using a path
 * relative to the working directory. Load falls back to defaults when no file exists and always
 * resets Temp. Save creates the folder if needed, and FileMode.Create replaces any earlier file.
 */
using System.IO;
using UnityEngine;

public class DataManager : Singleton<DataManager>
{
	private const string DataLocation = @"Data";
	private const string SettingsFileName = "Data\\Settings.dat";

	/// <summary>
	/// Static, so every DataManager instance shares the same write lock.
	/// </summary>
	private static object _writeLock = new object();

	public DataContainer Data;
	public TempData Temp;

	private void Awake()
	{
		Load();
	}

	public void Save()
	{
		if (!Directory.Exists(DataLocation))
		{
			Directory.CreateDirectory(DataLocation);
		}

		var json = JsonUtility.ToJson(Data, true);

		lock (_writeLock)
		{
			using (var writer = new StreamWriter(new FileStream(SettingsFileName, FileMode.Create, FileAccess.Write)))
			{
				writer.WriteLine(json);
			}
		}
	}

	public void Load()
	{
		Temp = new TempData();

		if (!File.Exists(SettingsFileName))
		{
			Data = new DataContainer();
			return;
		}

		using (var reader = new StreamReader(new FileStream(SettingsFileName, FileMode.Open, FileAccess.Read)))
		{
			var json = reader.ReadToEnd();
			Data = JsonUtility.FromJson<DataContainer>(json);
		}
	}
}
