/*
 * Holds settings, counters, run flags, player position and loadout indices as plain fields of one
 * asset that other scripts read and write directly. Each of three save groups copies its fields
 * into a private [Serializable] class, which JsonUtility writes to a file named for the group
 * under persistentDataPath; the matching Load copies them back. The loadout group also reads and
 * writes the unlock flags of the weapon, active item and start-stat catalogues and MatsManager's
 * totalMats, so those singletons' instance fields must be set first; stats.Start calls
 * LoadLoadout, then LoadScores. score, levelDepth, the run flags and the player fields are never
 * saved.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Game state shared by every scene as one asset: settings, scores, run flags and the loadout.
/// Saves are JSON files in Application.persistentDataPath; a Load with no file keeps the current
/// values.
/// </summary>
public class gameManager : ScriptableObject
{
	public string gameVersion;
	public Color yellow;
	public Color green;

	//Settings
	public float musicVolume;
	public float soundVolume;
	public float FOV;
	public int UIColor;
	public int Screen;
	public int AimMode;
	public int JumpMode;
	public bool controllerConnected;

	//Scores and counters
	public int score;
	public int totalScore;
	public int extractedScore;
	public int shotsFired;
	public int enemiesKilled;
	public int levelDepth;
	public int graveDepth;
	public int graveScore;
	public List<highScore> highScores = new List<highScore>();
	public List<string> tooltips = new List<string>();

	//State flags
	public bool isPaused;
	public bool isGameOver;
	public bool isGameWon;
	public bool isLoading;
	public bool isLooting;
	public bool lockPlayerControls;

	//Player
	public Vector3 playerPos;
	public float playerHP;

	//Loadout
	public int selectedWeapon;
	public int selectedActiveItem;
	public int selectedClass;
	public int selectedGloves;
	public int selectedBoots;
	public int selectedEquipment;

	/// <summary>
	/// The JSON keys are these field names. A key missing from an older file leaves the field at
	/// its default (0) after FromJson, and Load then copies that 0 over the manager's value.
	/// </summary>
	[System.Serializable]
	class settingsSave
	{
		public float musicVolume, soundVolume, FOV;
		public int UIColor, Screen, AimMode, JumpMode;
	}

	/// <summary>
	/// Has no score or levelDepth field, so those values are not kept between sessions.
	/// </summary>
	[System.Serializable]
	class scoresSave
	{
		public int totalScore, extractedScore, shotsFired, enemiesKilled, graveScore, graveDepth;
		public List<highScore> highScores;
	}

	/// <summary>
	/// Each bool array is parallel to its catalogue by index, so reordering a catalogue moves the
	/// saved unlocks onto other entries.
	/// </summary>
	[System.Serializable]
	class loadoutSave
	{
		public int selectedWeapon, selectedActiveItem, selectedClass, selectedGloves, selectedBoots, selectedEquipment;
		public bool[] weapons, activeItems, startClass, gloves, boots, equipment;
		public List<MatCollected> totalMats;
	}

	/// <summary>
	/// Distance to the player in the x/y plane; z is ignored.
	/// </summary>
	public float playerDistance(Vector3 pos)
	{
		return Vector2.Distance(pos, playerPos);
	}

	private string savePath(string file)
	{
		// For example, "scores" gives scores.json inside persistentDataPath.
		return Path.Combine(Application.persistentDataPath, file + ".json");
	}

	public void SaveSettings()
	{
		settingsSave save = new settingsSave();
		save.musicVolume = musicVolume;
		save.soundVolume = soundVolume;
		save.FOV = FOV;
		save.UIColor = UIColor;
		save.Screen = Screen;
		save.AimMode = AimMode;
		save.JumpMode = JumpMode;
		File.WriteAllText(savePath("settings"), JsonUtility.ToJson(save));
	}

	public void LoadSettings()
	{
		if(!File.Exists(savePath("settings"))){
			return;
		}
		// Text that is not valid JSON makes FromJson throw, and the fields stay untouched because
		// copying starts only after this line.
		settingsSave save = JsonUtility.FromJson<settingsSave>(File.ReadAllText(savePath("settings")));
		musicVolume = save.musicVolume;
		soundVolume = save.soundVolume;
		FOV = save.FOV;
		UIColor = save.UIColor;
		Screen = save.Screen;
		AimMode = save.AimMode;
		JumpMode = save.JumpMode;
	}

	public void SaveScores()
	{
		scoresSave save = new scoresSave();
		save.totalScore = totalScore;
		save.extractedScore = extractedScore;
		save.shotsFired = shotsFired;
		save.enemiesKilled = enemiesKilled;
		save.graveScore = graveScore;
		save.graveDepth = graveDepth;
		save.highScores = highScores;
		File.WriteAllText(savePath("scores"), JsonUtility.ToJson(save));
	}

	public void LoadScores()
	{
		if(!File.Exists(savePath("scores"))){
			return;
		}
		scoresSave save = JsonUtility.FromJson<scoresSave>(File.ReadAllText(savePath("scores")));
		totalScore = save.totalScore;
		extractedScore = save.extractedScore;
		shotsFired = save.shotsFired;
		enemiesKilled = save.enemiesKilled;
		graveScore = save.graveScore;
		graveDepth = save.graveDepth;
		highScores = save.highScores;
	}

	/// <summary>
	/// Saves the six selections, which entries of each catalogue are unlocked and the banked
	/// materials.
	/// </summary>
	public void SaveLoadout()
	{
		loadoutSave save = new loadoutSave();
		save.selectedWeapon = selectedWeapon;
		save.selectedActiveItem = selectedActiveItem;
		save.selectedClass = selectedClass;
		save.selectedGloves = selectedGloves;
		save.selectedBoots = selectedBoots;
		save.selectedEquipment = selectedEquipment;
		// ConvertAll yields one flag per catalogue entry, in the same order. If any of these
		// singletons' instance fields is null, this throws before the file is written.
		save.weapons = System.Array.ConvertAll(weaponManager.instance.weapons, item => item.selectable);
		save.activeItems = System.Array.ConvertAll(activeItemsManager.instance.activeItems, item => item.selectable);
		save.startClass = System.Array.ConvertAll(startStatsManager.instance.startClass, item => item.selectable);
		save.gloves = System.Array.ConvertAll(startStatsManager.instance.gloves, item => item.selectable);
		save.boots = System.Array.ConvertAll(startStatsManager.instance.boots, item => item.selectable);
		save.equipment = System.Array.ConvertAll(startStatsManager.instance.equipment, item => item.selectable);
		save.totalMats = MatsManager.instance.totalMats;
		File.WriteAllText(savePath("loadout"), JsonUtility.ToJson(save));
	}

	public void LoadLoadout()
	{
		if(!File.Exists(savePath("loadout"))){
			return;
		}
		loadoutSave save = JsonUtility.FromJson<loadoutSave>(File.ReadAllText(savePath("loadout")));
		// The indices are not checked against the catalogue lengths. stats.getStat indexes the
		// start-stat arrays with them, so a saved index past the end of a shortened catalogue
		// throws there.
		selectedWeapon = save.selectedWeapon;
		selectedActiveItem = save.selectedActiveItem;
		selectedClass = save.selectedClass;
		selectedGloves = save.selectedGloves;
		selectedBoots = save.selectedBoots;
		selectedEquipment = save.selectedEquipment;
		// Only as many flags as both the save and the catalogue hold are copied.
		for(int i = 0; i < save.weapons.Length && i < weaponManager.instance.weapons.Length; i++){
			weaponManager.instance.weapons[i].selectable = save.weapons[i];
		}
		for(int i = 0; i < save.activeItems.Length && i < activeItemsManager.instance.activeItems.Length; i++){
			activeItemsManager.instance.activeItems[i].selectable = save.activeItems[i];
		}
		setSelectable(startStatsManager.instance.startClass, save.startClass);
		setSelectable(startStatsManager.instance.gloves, save.gloves);
		setSelectable(startStatsManager.instance.boots, save.boots);
		setSelectable(startStatsManager.instance.equipment, save.equipment);
		// The saved list replaces the manager's list outright, with no merge of materials already
		// held.
		MatsManager.instance.totalMats = save.totalMats;
	}

	/// <summary>
	/// Copies only the overlap. For example, 6 saved flags onto 4 entries sets entries 0–3, while 3
	/// saved flags onto 5 entries leaves entries 3 and 4 as they were.
	/// </summary>
	private void setSelectable(StartStats[] items, bool[] flags)
	{
		for(int i = 0; i < flags.Length && i < items.Length; i++){
			items[i].selectable = flags[i];
		}
	}
}
