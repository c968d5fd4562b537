/*
 * Keeps the saved game state, meaning inventory flags, container flags and progress numbers, in
 * three dictionaries on one GameControl that survives scene loads and is reachable as
 * GameControl.control. Awake loads them from files under persistentDataPath and then zeroes
 * Waypoint. Save writes each dictionary to its own file with BinaryFormatter, and Load reads them
 * back through SaveDataBinder, which refuses types outside the dictionaries and their string, bool
 * and int contents. DeleteLocalFiles zeroes every value, deletes the files and reloads the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// Each dictionary gets its own named type so SaveDataBinder can allow it by name; the protected
/// constructor is the one the formatter uses when rebuilding it.
/// </summary>
[System.Serializable]
public class ProgressBoolsDictonary : SerializableDictionary<string, bool> {
	public ProgressBoolsDictonary () {}
	protected ProgressBoolsDictonary (SerializationInfo info, StreamingContext context) : base (info, context) {}
}

[System.Serializable]
public class ProgressIntegersDictonary : SerializableDictionary<string, int> {
	public ProgressIntegersDictonary () {}
	protected ProgressIntegersDictonary (SerializationInfo info, StreamingContext context) : base (info, context) {}
}

[System.Serializable]
public class ContainerStatusDictonary : SerializableDictionary<string, bool> {
	public ContainerStatusDictonary () {}
	protected ContainerStatusDictonary (SerializationInfo info, StreamingContext context) : base (info, context) {}
}

// Only lets the save-data dictionaries and their plain contents be read back.
sealed class SaveDataBinder : SerializationBinder {
	/// <summary>
	/// These are matched against the start of a type's full name, so System.Collections.Generic.
	/// admits any type in that namespace.
	/// </summary>
	static readonly string[] allowedPrefixes = {
		"System.Collections.Generic.", "System.String", "System.Boolean", "System.Int32",
		"SerializableDictionary`2", "ProgressBoolsDictonary", "ProgressIntegersDictonary", "ContainerStatusDictonary"
	};

	/// <summary>
	/// Returning null leaves the formatter to use its default binding, while a type that is not
	/// found or not allowed ends deserialization with an exception. For example,
	/// Dictionary&lt;string,bool&gt; passes because its generic definition and both of its
	/// arguments are allowed.
	/// </summary>
	public override System.Type BindToType (string assemblyName, string typeName) {
		if (typeName.Contains ("Delegate") || typeName.Contains ("ComparisonComparer")) {
			throw new SerializationException ("Unexpected type in save data: " + typeName);
		}
		System.Type type = System.Type.GetType (typeName + ", " + assemblyName);
		if (type != null && IsAllowed (type)) {
			return null;
		}
		throw new SerializationException ("Unexpected type in save data: " + typeName);
	}

	/// <summary>
	/// Array element types and every generic argument are checked first, then the open generic name
	/// is matched. A listed container holding an unlisted type is therefore refused.
	/// </summary>
	static bool IsAllowed (System.Type type) {
		if (type.IsArray) {
			return IsAllowed (type.GetElementType ());
		}
		if (type.IsGenericType && !type.IsGenericTypeDefinition) {
			foreach (System.Type argument in type.GetGenericArguments ()) {
				if (!IsAllowed (argument)) {
					return false;
				}
			}
			type = type.GetGenericTypeDefinition ();
		}
		string name = type.FullName;
		if (name == null || name.Contains ("Delegate") || name.Contains ("ComparisonComparer")) {
			return false;
		}
		foreach (string prefix in allowedPrefixes) {
			if (name.StartsWith (prefix)) {
				return true;
			}
		}
		return false;
	}
}

public class GameControl : MonoBehaviour {

	public static GameControl control;
	[HideInInspector] public bool ReadyToShowAd;
	public ContainerStatusDictonary containerStatus = new ContainerStatusDictonary();
	public ProgressIntegersDictonary progressIntegers = new ProgressIntegersDictonary();
	public ProgressBoolsDictonary inventoryBools = new ProgressBoolsDictonary();

	/// <summary>
	/// A second GameControl in a loaded scene destroys itself, so only the first one survives.
	/// </summary>
	void Awake () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if (control == null) {
			DontDestroyOnLoad (gameObject);
			control = this;
		} else if (control != this) {
			Destroy (gameObject);
		}
		Load ();
		// Waypoint is set after Load, so its saved value never carries over into a new run.
		progressIntegers ["Waypoint"] = 0;
	}
	
	/// <summary>
	/// File.Create replaces any earlier file, so each save overwrites the last.
	/// </summary>
	public void Save () {
		BinaryFormatter bf = new BinaryFormatter ();

		FileStream fileInvBools = File.Create (Application.persistentDataPath + "/cbvr42IB.dat");  
		bf.Serialize (fileInvBools, inventoryBools);
		fileInvBools.Close ();

		FileStream fileContStatus = File.Create (Application.persistentDataPath + "/cbvr42CS.dat");  
		bf.Serialize (fileContStatus, containerStatus);
		fileContStatus.Close ();

		FileStream fileProgInts = File.Create (Application.persistentDataPath + "/cbvr42PI.dat");  
		bf.Serialize (fileProgInts, progressIntegers);
		fileProgInts.Close ();
	}
	/// <summary>
	/// Only dictionaries whose file exists are replaced. When a file is missing, that dictionary
	/// keeps its current values. A file is closed even when it is refused.
	/// </summary>
	public void Load () {
		if (File.Exists (Application.persistentDataPath + "/cbvr42IB.dat")) {
			BinaryFormatter bf = new BinaryFormatter ();
			// The dictionary is assigned only after Deserialize returns, so a refused type throws
			// and leaves the current values unchanged.
			bf.Binder = new SaveDataBinder ();
			using FileStream file = File.Open (Application.persistentDataPath + "/cbvr42IB.dat", FileMode.Open);
			inventoryBools = (ProgressBoolsDictonary)bf.Deserialize (file);
			file.Close ();
		}
		if (File.Exists (Application.persistentDataPath + "/cbvr42CS.dat")) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveDataBinder ();
			using FileStream file = File.Open (Application.persistentDataPath + "/cbvr42CS.dat", FileMode.Open);
			containerStatus = (ContainerStatusDictonary)bf.Deserialize (file);
			file.Close ();
		}
		if (File.Exists (Application.persistentDataPath + "/cbvr42PI.dat")) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveDataBinder ();
			using FileStream file = File.Open (Application.persistentDataPath + "/cbvr42PI.dat", FileMode.Open);
			progressIntegers = (ProgressIntegersDictonary)bf.Deserialize (file);
			file.Close ();
		}
	}
	/// <summary>
	/// Values are zeroed in memory as well, because the surviving GameControl keeps its
	/// dictionaries across the reload.
	/// </summary>
	public void DeleteLocalFiles () {
		ResetAllData ();

		
		if (File.Exists (Application.persistentDataPath + "/cbvr42IB.dat")) {
			File.Delete (Application.persistentDataPath + "/cbvr42IB.dat");
		}
		if (File.Exists (Application.persistentDataPath + "/cbvr42CS.dat")) {
			File.Delete (Application.persistentDataPath + "/cbvr42CS.dat");
		}
		if (File.Exists (Application.persistentDataPath + "/cbvr42PI.dat")) {
			File.Delete (Application.persistentDataPath + "/cbvr42PI.dat");
		}
		// Reloads the current scene so its objects start again from the reset values.
		Application.LoadLevel (Application.loadedLevel);


	}
	public void ResetAllData () {
		// Loop through and reset all values.
		foreach (string name in new List<string> (containerStatus.Keys)) {
			containerStatus [name] = false;
		}
		foreach (string name in new List<string> (inventoryBools.Keys)) {
			inventoryBools[name] = false;
		}
		foreach (string name in new List<string> (progressIntegers.Keys)) {
			progressIntegers[name] = 0;
		}
	}
}
