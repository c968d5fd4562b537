/*
 * Checks GameControl persistence against real files in each test's temporary save folder. Values
 * saved in one launch come back on the next. A save file holding an unexpected serialized type
 * makes loading throw. DeleteLocalFiles resets the values, empties the folder and rebuilds the
 * level while the same GameControl instance stays in place.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests : SceneTest {
	[Fact]
	public void ALaunchReadsBackWhatAnEarlierOneSaved () {
		// Progress 2, gold 40 and a "Chest" container, further changed and saved before the reset.
		GameControl first = Scene.Control (2, 40, "Chest");
		first.progressIntegers ["Waypoint"] = 1;
		first.inventoryBools ["Sword"] = true;
		first.containerStatus ["Chest"] = true;
		first.Save ();

		Engine.Reset ();
		// The loaded file wins over the arguments: progress reads 2 though 0 is passed.
		GameControl second = Scene.Control (0, 0, "Chest");

		Assert.NotSame (first, second);
		Assert.Equal (40, second.progressIntegers ["Gold"]);
		Assert.Equal (2, second.progressIntegers ["Progress"]);
		// The waypoint saved as 1 reads back as 0.
		Assert.Equal (0, second.progressIntegers ["Waypoint"]);
		Assert.True (second.inventoryBools ["Sword"]);
		Assert.False (second.inventoryBools ["Shield"]);
		Assert.True (second.containerStatus ["Chest"]);
	}

	[Fact]
	public void ASaveFileHoldingAnotherTypeIsRefused () {
		// A type outside the listed ones, then a listed generic with an argument outside them.
		var cases = new Dictionary<string, object> { { "IB", new ArrayList { 1 } }, { "CS", new List<ArrayList> () } };
		// Each case is written under its own save name.
		foreach (var other in cases) {
			using (FileStream file = File.Create (SaveFile (other.Key))) {
				new BinaryFormatter ().Serialize (file, other.Value);
			}
			// Loading throws; deleting the file and resetting leave a clean start for the next
			// case.
			Assert.Throws<SerializationException> (() => Scene.Control (0, 0));
			File.Delete (SaveFile (other.Key));
			Engine.Reset ();
		}
	}

	[Fact]
	public void DeleteLocalFilesResetsTheValuesDeletesTheFilesAndReloadsTheLevel () {
		int built = 0;
		// The level callback counts builds, so built reaching 2 shows that DeleteLocalFiles loaded
		// the level again.
		Engine.RegisterLevel (0, () => {
			built++;
			Scene.Control (1, 0, "Chest");
		});
		Engine.LoadLevel (0);
		GameControl control = GameControl.control;
		control.progressIntegers ["Gold"] = 7;
		control.inventoryBools ["Shield"] = true;
		control.containerStatus ["Chest"] = true;
		control.Save ();

		control.DeleteLocalFiles ();

		Assert.Equal (2, built);
		Assert.Same (control, GameControl.control);
		Assert.False (control == null);
		Assert.Equal (0, control.progressIntegers ["Gold"]);
		Assert.Equal (0, control.progressIntegers ["Progress"]);
		Assert.False (control.inventoryBools ["Shield"]);
		Assert.False (control.containerStatus ["Chest"]);
		// Every save file is gone from the folder.
		Assert.Empty (Directory.GetFiles (Application.persistentDataPath));
	}
}
