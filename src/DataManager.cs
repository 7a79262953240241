/*
 * Saves and restores game progress as small text files in the persistent data folder: five
 * comma-separated integer rows held in Data, the ring design, the settings pushed into
 * GameManager, and a list of album paths. Awake builds the paths, then either loads each file or
 * overwrites them all with defaults. When loading, a missing file is first created with its
 * defaults. Everything is written back when the app quits or is paused, together with the IAP lock
 * data.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class DataManager : MonoBehaviour
{
	public static DataManager instance;
	string BrideDressupPath;
	string BrideMakeupPath;
	string NailsPath;
	string Pers2Path;
	string GroomPath;
	string RingPath;
	string SettingsPath;
	string ScreenShootPath;
	/// <summary>
	/// When true, Awake rewrites every save file with its defaults instead of loading what is
	/// stored.
	/// </summary>
	[Header("This must be false before build")]
	public bool ResetValuesOnPlay;
	/// <summary>
	/// Five rows indexed by CharIndex values; each row's length comes from its file, e.g. the
	/// default nails file gives six entries.
	/// </summary>
	public int[][] Data;
	public RingData Ring;
	public List<string> AlbumPaths;
	/// <summary>
	/// Loading settings writes into GameManager.instance, so that object must have run its Awake
	/// before this one.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		InitializePaths();
		if (ResetValuesOnPlay == false)
		{
			InitializeFiles();
		}
		else
		{
			ResetSaves();
		}
	}
	void InitializePaths()
	{
		BrideDressupPath = Application.persistentDataPath + "/BrideDressup.txt";
		BrideMakeupPath = Application.persistentDataPath + "/BrideMakeup.txt";
		NailsPath = Application.persistentDataPath + "/Nails.txt";
		Pers2Path = Application.persistentDataPath + "/Pers2.txt";
		GroomPath = Application.persistentDataPath + "/Groom.txt";
		RingPath = Application.persistentDataPath + "/Ring.txt";
		SettingsPath = Application.persistentDataPath + "/Settings.txt";
		ScreenShootPath = Application.persistentDataPath + "/ScreenShoot.txt";
	}
	void InitializeFiles()
	{
		Data = new int[5][];
		Ring = new RingData();
		AlbumPaths = new List<string>();
		if (!File.Exists(BrideDressupPath))
		{
			CreateFile(BrideDressupPath);
		}
		LoadFile(BrideDressupPath, (int)CharIndex.Bride);
		if (!File.Exists(BrideMakeupPath))
		{
			CreateFile(BrideMakeupPath);
		}
		LoadFile(BrideMakeupPath, (int)CharIndex.Mireasa);
		if (!File.Exists(NailsPath))
		{
			CreateFile(NailsPath);
		}
		LoadFile(NailsPath, (int)CharIndex.Nails);
		if (!File.Exists(Pers2Path))
		{
			CreateFile(Pers2Path);
		}
		LoadFile(Pers2Path, (int)CharIndex.Pers2);
		if (!File.Exists(GroomPath))
		{
			CreateFile(GroomPath);
		}
		LoadFile(GroomPath, (int)CharIndex.Miri);
		if (!File.Exists(RingPath))
		{
			CreateFile(RingPath);
		}
		LoadFile(RingPath);
		if (!File.Exists(SettingsPath))
		{
			CreateFile(SettingsPath);
		}
		LoadFile(SettingsPath);
		// No default is created here: an absent album file just leaves AlbumPaths empty.
		LoadFile(ScreenShootPath);
	}
	/// <summary>
	/// The album file is not read here, so AlbumPaths starts empty and the next save deletes that
	/// file.
	/// </summary>
	void ResetSaves()
	{
		Data = new int[5][];
		Ring = new RingData();
		AlbumPaths = new List<string>();
		
		CreateFile(BrideDressupPath);
		LoadFile(BrideDressupPath, (int)CharIndex.Bride);
		
		CreateFile(BrideMakeupPath);
		LoadFile(BrideMakeupPath, (int)CharIndex.Mireasa);
		 
		CreateFile(NailsPath);
		LoadFile(NailsPath, (int)CharIndex.Nails);

		CreateFile(Pers2Path);
		LoadFile(Pers2Path, (int)CharIndex.Pers2);
		 
		CreateFile(GroomPath);
		LoadFile(GroomPath, (int)CharIndex.Miri);
		 
		CreateFile(RingPath);
		LoadFile(RingPath);
		
		CreateFile(SettingsPath);
		LoadFile(SettingsPath);
	}
	/// <summary>
	/// Writes the default contents for a known path; any other path creates nothing. Integer rows
	/// use -1 per slot, and the row length set here fixes the size of the loaded array.
	/// </summary>
	void CreateFile(string path)
	{
		if (path == BrideDressupPath)
		{
			StreamWriter sw = File.CreateText(path);
			sw.WriteLine("-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1");
			sw.Close();
		}
		else if (path == BrideMakeupPath)
		{
			StreamWriter sw = File.CreateText(path);
			sw.WriteLine("-1,-1,-1,-1,-1,-1,-1,-1");
			sw.Close();
		}
		else if (path == NailsPath)
		{
			StreamWriter sw = File.CreateText(path);
			sw.WriteLine("0,0,-1,0,0,-1");
			sw.Close();
		}
		else if (path == Pers2Path)
		{
			StreamWriter sw = File.CreateText(path);
			sw.WriteLine("-1,-1,-1,-1,-1,-1,-1,-1");
			sw.Close();
		}
		else if (path == GroomPath)
		{
			StreamWriter sw = File.CreateText(path);
			sw.WriteLine("-1,-1,-1,-1,-1,-1,-1,-1");
			sw.Close();
		}
		else if (path == RingPath)
		{
			// Color, shape and big-stone indices of 0, then a single 0 line meaning no small
			// stones.
			StreamWriter sw = File.CreateText(path);
			sw.WriteLine("0");
			sw.WriteLine("0");
			sw.WriteLine("0");
			sw.WriteLine("0");
			sw.Close();
		}
		else if (path == SettingsPath)
		{
			
				// Lines in load order: personalized ads off, area 0, sound volume 1, music volume
				// 1.
				StreamWriter sw = File.CreateText(path);
				sw.WriteLine("0");
				sw.WriteLine("0");
				sw.WriteLine("1");
				sw.WriteLine("1");
				sw.Close();
			}
		
	}
	/// <summary>
	/// With an index, parses the first line into Data[index]; without one, the path picks a custom
	/// parser. A row such as "0,0,-1" becomes {0, 0, -1}; any non-integer entry makes int.Parse
	/// throw.
	/// </summary>
	void LoadFile(string path, int ArrayIndex = -1)
	{
		if (ArrayIndex != -1)
		{
			//read
			StreamReader theReader = new StreamReader(path, System.Text.
				Encoding.Default);
			string[] items = theReader.ReadLine().Split(","[0]);
			Data[ArrayIndex] = new int[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				Data[ArrayIndex][i] = int.Parse(items[i]);
			}
			theReader.Close();
		}
		else
		{
			if (path == RingPath)
			{
				StreamReader theReader = new StreamReader(path, System.Text.
				Encoding.Default);
				// The first three lines are the ring's index values; the fourth is either a lone 0
				// or the first small-stone record.
				Ring.ColorIndex= int.Parse(theReader.ReadLine());
				Ring.ShapeIndex = int.Parse(theReader.ReadLine());
				Ring.BigStoneIndex = int.Parse(theReader.ReadLine());
				//read positions and parameters
				string[] items = theReader.ReadLine().Split(","[0]);
				Ring.SmallStonesPositions = new List<Vector3>();
				Ring.SmallStonesParameters = new List<Vector2>();
				// A line with one field is the empty marker written by CreateFile and SaveFile, so
				// both lists stay empty.
				if (items.Length == 1)
				{
					theReader.Close();
					return;
				}
				else
				{

					// Each line holds five invariant-culture floats: x, y, z of a stone position,
					// then two parameters, e.g. "0.5,1,0,2,3" gives (0.5,1,0) and (2,3).
					while (items != null)
					{
						Ring.SmallStonesPositions.Add(new Vector3(float.Parse(items[0], CultureInfo.InvariantCulture), float.Parse(items[1], CultureInfo.InvariantCulture), float.Parse(items[2], CultureInfo.InvariantCulture)));
						Ring.SmallStonesParameters.Add(new Vector2(float.Parse(items[3], CultureInfo.InvariantCulture), float.Parse(items[4], CultureInfo.InvariantCulture)));
						try
						{
							// At end of file ReadLine returns null, so Split throws and the catch
							// ends the loop.
							items = theReader.ReadLine().Split(","[0]);
						}
						catch
						{
							break;
						}
					}
				}
				theReader.Close();
			}
			if(path==SettingsPath)
            {
				GameManager.instance.Settings = new GameManager.SettingsData();

				StreamReader theReader = new StreamReader(path, System.Text.
				Encoding.Default);
				// Only 0 and 1 set the flag; any other value leaves it at false.
				int personalizedAds = int.Parse(theReader.ReadLine());
				if (personalizedAds == 0)
				{
					GameManager.instance.Settings.PersonalizedAds = false;
				}
				else if (personalizedAds == 1)
				{
					GameManager.instance.Settings.PersonalizedAds = true;
				}
				GameManager.instance.Settings.CurrentArea =int.Parse(theReader.ReadLine());
				GameManager.instance.Settings.SoundVolume = float.Parse(theReader.ReadLine());
				GameManager.instance.Settings.MusicVolume = float.Parse(theReader.ReadLine());
				
				theReader.Close();
			}
			if (path == ScreenShootPath)
			{
				if (!File.Exists(ScreenShootPath))
				{
					return;
				}
				StreamReader theReader = new StreamReader(path, System.Text.
				Encoding.Default);
				string item = theReader.ReadLine();
				while (item != null)
				{
					AlbumPaths.Add(item);
					
					try
					{
						item = theReader.ReadLine();
					}
					catch
					{
						break;
					}
				}
				theReader.Close();
			}

		}
	}
	void SaveFile(string path, int ArrayIndex = -1)
	{
		if (ArrayIndex != -1)
		{
			//write
			StreamWriter sw = File.CreateText(path);
			string s = string.Empty;
			for (int i = 0; i < Data[ArrayIndex].Length; i++)
			{
				s += Data[ArrayIndex][i] + ",";
			}
			// Drops the trailing comma, e.g. {0, -1} builds "0,-1," and writes "0,-1".
			s = s.Remove(s.Length - 1);
			sw.WriteLine(s);
			sw.Close();
		}
		else
		{
			if (path == RingPath)
			{
				StreamWriter sw = File.CreateText(path);
				sw.WriteLine(Ring.ColorIndex);
				sw.WriteLine(Ring.ShapeIndex);
				sw.WriteLine(Ring.BigStoneIndex);
				// An empty list is written as the lone 0 that LoadFile reads as no stones.
				if (Ring.SmallStonesPositions.Count == 0)
				{
					sw.WriteLine("0");
				}
				else
				{
					// Pairs entries by index, so the positions list must be at least as long as
					// the parameters list.
					for (int i = 0; i < Ring.SmallStonesParameters.Count; i++)
					{
						sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4}", Ring.SmallStonesPositions[i].x, Ring.SmallStonesPositions[i].y, Ring.SmallStonesPositions[i].z, Ring.SmallStonesParameters[i].x, Ring.SmallStonesParameters[i].y));
					}
				}
				sw.Close();
			}
			if(path == SettingsPath)
            {
				StreamWriter sw = File.CreateText(path);
				if (GameManager.instance.Settings.PersonalizedAds == true)
					sw.WriteLine(1);
				else
					sw.WriteLine(0);
				sw.WriteLine(GameManager.instance.Settings.CurrentArea);
				sw.WriteLine(GameManager.instance.Settings.SoundVolume);
				sw.WriteLine(GameManager.instance.Settings.MusicVolume);
				sw.Close();
			}
			if(path == ScreenShootPath)
            {
				// With no album entries the file is removed instead of written empty.
				if(AlbumPaths.Count==0)
                {
					if(File.Exists(ScreenShootPath))
                    {
						File.Delete(ScreenShootPath);
                    }
					return;
                }
				StreamWriter sw = File.CreateText(path);
				foreach (string item in AlbumPaths)
				{
					sw.WriteLine(item);
				}
				sw.Close();
            }
		}
	}
	void SaveAllFiles()
	{
		SaveFile(BrideDressupPath, (int)CharIndex.Bride);
		SaveFile(BrideMakeupPath, (int)CharIndex.Mireasa);
		SaveFile(NailsPath, (int)CharIndex.Nails);
		SaveFile(Pers2Path, (int)CharIndex.Pers2);
		SaveFile(GroomPath, (int)CharIndex.Miri);
		SaveFile(RingPath);
		SaveFile(SettingsPath);
		SaveFile(ScreenShootPath);
	}
	void OnApplicationQuit()
	{
		SaveAllFiles();
		IAPDataManager.instance.SaveFile();
	}

	/// <summary>
	/// Saving also happens on going to the background, because a paused mobile app may be ended
	/// without OnApplicationQuit being called.
	/// </summary>
	void OnApplicationPause(bool pause)
	{

		if (pause)
		{
			//Here you would put code for when the game goes into the background. 
			SaveAllFiles();
			IAPDataManager.instance.SaveFile();
		}
	}

	public class RingData
	{
		public int ColorIndex;
		public int ShapeIndex;
		public int BigStoneIndex;
		public List<Vector3> SmallStonesPositions;
		public List<Vector2> SmallStonesParameters;

	}
}
