/*
 * Checks gaze-driven items against GameControl's saved state. A chest opens only for a long enough
 * gaze with the player close, then spawns coins that reach the player and credit gold. An item is
 * collected into the bag. Objects marked as owned, or as passed by progress, are destroyed at
 * load. Each test sets GameControl through Scene.Control, then reads its dictionaries and the
 * files SaveFile names.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ItemTests : SceneTest {
	[Fact]
	public void GazingAtAChestOpensItOnceAndCreditsItsCoins () {
		// Progress 1, gold 10 and "Chest" as a container key, so containerStatus has that entry.
		Scene.Control (1, 10, "Chest");
		MoveController player = Player ();
		// The last argument is the coin count; three coins lift gold from 10 to 13.
		InteractContainer chest = Scene.Chest ("Chest", new Vector3 (1, 1, 0), 3);
		chest.objectInside = Scene.Add ("Bat", chest.transform, Vector3.zero);
		chest.objectInside.tag = "CatBat";
		chest.objectInside.AddComponent<Animator> ();
		chest.openClip = new AudioClip ();
		chest.searchClip = new AudioClip ();
		AudioSource audio = chest.GetComponent<AudioSource> ();
		Animator lid = chest.ContainerTop.GetComponent<Animator> ();
		// A crate in its trigger, with the player away, does not let a gaze open it.
		Scene.Add ("Crate", null, new Vector3 (1, 1, 0)).AddComponent<BoxCollider> ();
		// With the player 20 units away, even a 3.1 s gaze fails.
		player.transform.position = new Vector3 (20, 1, 0);
		Scene.Gaze (chest.SetGazedAt, 3.1f);
		Assert.False (lid.GetBool ("ContainerOpen"));
		player.transform.position = new Vector3 (0, 1, 0);
		// Two 2.9 s gazes split by a frame don't add up: each gaze has to pass 3 s on its own.
		Scene.Gaze (chest.SetGazedAt, 2.9f);
		Engine.Frame ();
		Scene.Gaze (chest.SetGazedAt, 2.9f);
		Assert.False (lid.GetBool ("ContainerOpen"));
		Engine.Frame ();

		// With the player back beside the chest, a 3.1 s gaze opens it and records it as opened.
		Scene.Gaze (chest.SetGazedAt, 3.1f);
		Assert.True (lid.GetBool ("ContainerOpen"));
		Assert.True (GameControl.control.containerStatus ["Chest"]);
		Assert.Same (chest.openClip, audio.clip);
		// 0.8 s in, the search clip has replaced the opening clip and the bat is sent out.
		Engine.Run (0.8f);
		Assert.Same (chest.searchClip, audio.clip);
		Assert.True (chest.objectInside.GetComponent<Animator> ().GetBool ("BatFlyOutCave"));
		// The first coin exists by 1.1 s and all three by 1.7 s, while gold stays 10 until the
		// coins arrive.
		Engine.Run (0.3f);
		coinInsideContainer coin = Assert.Single (Object.FindObjectsOfType<coinInsideContainer> ());
		Engine.Run (0.6f);
		Assert.Equal (3, Object.FindObjectsOfType<coinInsideContainer> ().Length);
		Assert.Equal (10, GameControl.control.progressIntegers ["Gold"]);
		Engine.Run (1.4f);
		// Up 0.4, then to 0.3 below the camera's parent at (0, 1, 0), where it is destroyed after 2 s.
		Assert.Equal (new Vector3 (0, 0.7f, 0), coin.transform.position);
		// Unity's overloaded equality makes a destroyed object compare equal to null.
		Assert.True (coin == null);
		// Gold rises by one per coin, 10 to 13, and is written to the PI save file.
		Assert.Equal (13, GameControl.control.progressIntegers ["Gold"]);
		Assert.True (File.Exists (SaveFile ("PI")));
		InventoryController inventory = player.GetComponent<InventoryController> ();
		Assert.True (inventory.playerBag.activeSelf && inventory.coinTextObject.activeSelf);
		Assert.Equal ("+3", inventory.coinTextObject.GetComponent<TextMesh> ().text);
		// Five seconds later the bag and text are hidden and gold is still 13, so each coin is
		// credited once.
		Engine.Run (5);
		Assert.Empty (Object.FindObjectsOfType<coinInsideContainer> ());
		Assert.False (inventory.playerBag.activeSelf || inventory.coinTextObject.activeSelf);
		Assert.Equal (13, GameControl.control.progressIntegers ["Gold"]);
	}

	[Fact]
	public void AChestOpenedEarlierStartsOpenAndCannotBeGazed () {
		// The chest is marked opened before the scene starts, as if an earlier session had opened
		// it.
		Scene.Control (1, 0, "Chest").containerStatus ["Chest"] = true;
		Player ();
		InteractContainer chest = Scene.Chest ("Chest", new Vector3 (1, 1, 0), 3);
		Engine.Frame ();
		Assert.True (chest.ContainerTop.GetComponent<Animator> ().GetBool ("ContainerOpen"));
		// The chest loads open with its collider off, so the 3.5 s gaze and the wait credit no
		// gold.
		Assert.False (chest.GetComponent<BoxCollider> ().enabled);
		Scene.Gaze (chest.SetGazedAt, 3.5f);
		Engine.Run (3);
		Assert.Equal (0, GameControl.control.progressIntegers ["Gold"]);
	}

	[Fact]
	public void GazingAtAnItemCollectsItIntoTheBag () {
		Scene.Control (1, 0);
		MoveController player = Player ();
		// A 2-unit box at (0.5, 1, 0) holds the player at (0, 1, 0).
		GameObject hook = Trigger ("Hook", new Vector3 (0.5f, 1, 0), 2);
		CollectItem item = hook.AddComponent<CollectItem> ();
		item.itemName = "GrappleHook";
		item.outlineObject = Scene.Add ("Outline", hook.transform, Vector3.zero, false);
		// As with the chest, two separate 2.9 s gazes fall short of the 3 s needed.
		Scene.Gaze (item.SetGazedAt, 2.9f);
		Engine.Frame ();
		Scene.Gaze (item.SetGazedAt, 2.9f);
		Assert.False (GameControl.control.inventoryBools ["GrappleHook"]);
		Engine.Frame ();

		Scene.Gaze (item.SetGazedAt, 3.1f);
		Assert.True (GameControl.control.inventoryBools ["GrappleHook"]);
		Assert.True (File.Exists (SaveFile ("IB")));
		Assert.False (hook.GetComponent<BoxCollider> ().enabled);
		GameObject bag = player.GetComponent<InventoryController> ().playerBag;
		Assert.True (bag.activeSelf);
		Engine.Run (1.5f);
		// Local (0, -0.02, 0.6) under the player at (0, 1, 0) is world (0, 0.98, 0.6), the point
		// the item ends at.
		Assert.Equal (new Vector3 (0, -0.02f, 0.6f), bag.transform.localPosition);
		Engine.Run (3);
		// The item ends where the risen bag was, shrunk to nothing, and the bag has sunk and hidden.
		Assert.Equal (new Vector3 (0, 0.98f, 0.6f), hook.transform.position);
		Assert.Equal (Vector3.zero, hook.transform.localScale);
		Assert.False (bag.activeSelf);
		Assert.Equal (new Vector3 (0, -0.3f, 0.6f), bag.transform.localPosition);
	}

	[Fact]
	public void OwnedItemsAndObjectsPastTheirProgressAreRemovedAtLoad () {
		GameControl control = Scene.Control (2, 0);
		control.inventoryBools ["Shield"] = true;
		control.inventoryBools ["GrappleHook"] = true;
		// Shield and GrappleHook are owned and BeforeProgress(2) equals the current progress, so
		// those three go; BeforeProgress(3) is above it and stays with the unowned Sword and
		// Lantern.
		var removed = new [] { OnlyIfNotOwned ("Shield"), OnlyIfNotOwned ("GrappleHook"), BeforeProgress (2) };
		var kept = new [] { OnlyIfNotOwned ("Sword"), OnlyIfNotOwned ("Lantern"), BeforeProgress (3) };
		// One frame lets the Destroy components act.
		Engine.Frame ();
		Assert.All (removed, go => Assert.True (go == null));
		Assert.All (kept, go => Assert.False (go == null));
	}

	/// <summary>
	/// A bare object whose DestroyIfGameBool watches the given inventory key.
	/// </summary>
	static GameObject OnlyIfNotOwned (string key) {
		GameObject go = new GameObject (key);
		go.AddComponent<DestroyIfGameBool> ().keyValue = key;
		return go;
	}

	static GameObject BeforeProgress (int progress) {
		GameObject go = new GameObject ("Progress " + progress);
		go.AddComponent<DestroyIfGameProgress> ().progressValue = progress;
		return go;
	}
}
