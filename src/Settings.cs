using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Groups and names match by exact string; the first match wins.
/// </summary>
public static class Settings {

	public class Setting {
		public string Name;
		public string Data;
		
		public Setting(string name, string value) {
			Name = name;
			Data = value;
		}
		public override string ToString ()
		{
			// A single space separates name and value; Load splits at the first space, so values
			// may hold spaces but names may not.
			return Name + ' ' + Data;
		}
			
		
	}

	public class SettingGroup {
		public string Name;
		public List<Setting> Group;
		
		public SettingGroup(string name, List<Setting> group) {
			Name = name;
			Group = group;
		}

		public SettingGroup(string name) {
			Name = name;
			Group = new List<Setting>();
		}

		public override string ToString ()
		{
			string ret = Name;
			foreach(Setting setting in Group) {
				ret += '\n' + setting.ToString();
			}
			return ret;
		}
	}

	static List<SettingGroup> SettingList = new List<SettingGroup>();

	static string path { get { return FIO.PathTo("Settings.ini"); }}

	//performs search in SettingList
	public static Setting Get(string Category, string Name) {
		foreach(SettingGroup sg in SettingList) {
			if(sg.Name == Category) {
				foreach(Setting setting in sg.Group) {
					if(setting.Name == Name) {
						return setting;
					}
				}
			}
		}
		return null;
	}

	public static List<Setting> GetGroup(string Category) {
		foreach(SettingGroup sg in SettingList) {
			if(sg.Name == Category) {
				return sg.Group;
			}
		}
		return null;
	}

	/// <summary>
	/// Not efficent; Search required each time
	/// </summary>
	/// <param name="Category">Category.</param>
	/// <param name="Name">Name.</param>
	/// <param name="value">Value.</param>
	public static bool Set(string Category, string Name, string value) {
		for(int i = 0; i < SettingList.Count; i++) {

			if(SettingList[i].Name == Category) {

				for(int j = 0; j < SettingList[i].Group.Count; j++) {

					if(SettingList[i].Group[j].Name == Name) {
						SettingList[i].Group[j].Data = value;
						return true;
					}
				}
			}
		}
		//did not find the setting
		return false;
	}
	/// <summary>
	/// Returns true if a new category is added
	/// </summary>
	/// <param name="Category">Category.</param>
	/// <param name="Name">Name.</param>
	/// <param name="value">Value.</param>
	public static bool Add(string Category, string Name, string value, bool overwrite = false) {
		for(int i = 0; i < SettingList.Count; i++) {
			
			if(SettingList[i].Name == Category) {
				
				for(int j = 0; j < SettingList[i].Group.Count; j++) {
					
					if(SettingList[i].Group[j].Name == Name) {
						if(overwrite)
							SettingList[i].Group[j].Data = value;
						return false;
					}
				}
				//found the category but not the name
				SettingList[i].Group.Add(new Setting(Name, value));
				return false;
			}
		}
		//did not find the category
		SettingList.Add(new SettingGroup(Category, new List<Setting>(){new Setting(Name, value)}));
		return true;
	}

	/// <summary>
	/// Saves the list to a file
	/// </summary>
	public static void Save() {
		List<string> FileToWrite = new List<string>();
		
		foreach(SettingGroup group in SettingList) {
			// The group name is written as its own line; Load treats a line that starts with '['
			// or holds no space as a heading.
			FileToWrite.Add(group.Name);
			foreach(Setting setting in group.Group) {
				FileToWrite.Add(setting.ToString());
			}
		}

		FIO.OverwriteFile(path, FileToWrite.ToArray());
	}

	/// <summary>
	/// Loads the list from a file. Defaults to empty list if none are found.
	/// </summary>
	public static bool Load() {
		if(!FIO.CheckFile(path)) {
			Logger.Add("File not found: " + path);
			return false;
		}

		Logger.Add("Loading settings from " + path);
		string[] file = FIO.ReadFile(path);

		if(file != null) {
			// Lines before any '[' heading go into "Default", which Add creates on first use.
			string Category = "Default";
			foreach(string line in file) {
				if(line.Length > 0 && (line[0] == '[' || line.IndexOf(' ') < 0)) {
					Category = line;
					// A heading adds its group once, so reloading or a repeated heading reuses it.
					if(GetGroup(line) == null)
						SettingList.Add(new SettingGroup(line));
					continue;
				}

				// A line splits at its first space into name and value; blank lines are skipped.
				string[] pair = line.Split(new char[] {' '}, 2);
				if(pair.Length == 2) {
					Add(Category, pair[0], pair[1], true);
				}
			}
		}

		return true;
	}

	public static string Display() {
		string disp = "Settings:\n";

		foreach(SettingGroup sg in SettingList) {
			// Each group ends with a newline, so the next heading starts on its own line.
			disp += sg.ToString() + '\n';
		}
		return disp;
	}
}
