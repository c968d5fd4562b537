using System.IO;
using UnityEngine;
using Xunit;

public class StoreTests : SceneTest {
	StoreScript store;
	MoveController player;
	(StoreItem item, MenuItemPrice price, MenuItemYesNo yes) shield, sword;

	// A store trigger 6 units ahead of the player, with the gold text and the bag icon.
	void Store () {
		GameObject go = Trigger ("Store", new Vector3 (0, 1, 6), 2);
		go.AddComponent<AudioSource> ();
		store = go.AddComponent<StoreScript> ();
		store.textPlayerCoinTotal = Scene.Add ("Gold", go.transform, Vector3.zero);
		store.textPlayerCoinTotal.AddComponent<TextMesh> ();
		store.storeBagIconObject = Scene.Add ("BagIcon", go.transform, new Vector3 (0, -1, 0));
	}

	// An item with its price panel and its Yes panel, as the store's scripts read them.
	(StoreItem item, MenuItemPrice price, MenuItemYesNo yes) Item (string name, int cost, float x) {
		GameObject go = Scene.Add (name, store.transform, new Vector3 (x, 0, 1));
		go.AddComponent<BoxCollider> ();
		StoreItem item = go.AddComponent<StoreItem> ();
		MenuItemPrice price = Panel (name + "Price", x).AddComponent<MenuItemPrice> ();
		MenuItemYesNo yes = Panel (name + "Yes", x).AddComponent<MenuItemYesNo> ();
		price.buyYes = yes.gameObject;
		price.moveTarget = price.moveTargetNear = yes.moveTargetNear = Scene.Add ("Near", go.transform, new Vector3 (0, 0.5f, -0.2f)).transform;
		yes.ItemNamePrice = price.gameObject;
		yes.itemToBuy = go;
		yes.buyPrice = cost;
		yes.redXIcon = Scene.Add ("RedX", yes.transform, Vector3.zero, false);
		item.buyPriceObject = price.gameObject;
		item.buyYes = yes.gameObject;
		item.playerBagIcon = store.storeBagIconObject;
		item.goldTextMesh = store.textPlayerCoinTotal.GetComponent<TextMesh> ();
		item.playerFaceObject = Camera.main.transform;
		item.storeScript = store;
		return (item, price, yes);
	}

	GameObject Panel (string name, float x) {
		GameObject go = Scene.Add (name, store.transform, new Vector3 (x, 0.5f, 0.5f));
		go.AddComponent<BoxCollider> ();
		Scene.Add ("Panel", go.transform, Vector3.zero).AddComponent<Renderer> ();
		return go;
	}

	// Gazes at the price until it gives way to its Yes panel, then at the Yes panel, as the gaze would.
	static float Choose (MenuItemPrice price, MenuItemYesNo yes) {
		float start = Time.time;
		price.SetGazedAt (true);
		while (price.gameObject.activeSelf) {
			Engine.Frame ();
		}
		price.SetGazedAt (false);
		yes.SetGazedAt (true);
		Assert.True (yes.gameObject.activeSelf);
		return Time.time - start;
	}

	// The player, with 30 gold, away from a store that sells the shield for 25 and the sword for 50.
	void Build (bool swordOwned) {
		Scene.Control (1, 30).inventoryBools ["Sword"] = swordOwned;
		player = Player ();
		Store ();
		shield = Item ("Shield", 25, -0.5f);
		sword = Item ("Sword", 50, 0.5f);
		store.itemNameObjectL = shield.price.gameObject;
		store.itemNameObjectR = sword.price.gameObject;
		Engine.Frame ();
	}

	[Fact]
	public void EnteringShowsTheGoldAndTheLabelsOfUnownedItemsAndLeavingHidesThem () {
		Build (true);
		Assert.False (store.textPlayerCoinTotal.activeSelf || shield.price.gameObject.activeSelf);

		player.transform.position = new Vector3 (0, 1, 6);
		Engine.Frame ();
		Assert.True (store.textPlayerCoinTotal.activeSelf && store.storeBagIconObject.activeSelf);
		Assert.Equal ("Your gold:\n30", store.textPlayerCoinTotal.GetComponent<TextMesh> ().text);
		Assert.True (shield.price.gameObject.activeSelf);
		Assert.False (sword.price.gameObject.activeSelf);

		player.transform.position = new Vector3 (0, 1, 0);
		Engine.Frame ();
		Assert.False (store.textPlayerCoinTotal.activeSelf || store.storeBagIconObject.activeSelf || shield.price.gameObject.activeSelf);
	}

	[Fact]
	public void GazingAtYesBuysAnAffordableItemThatFliesToTheFaceThenTheBag () {
		Build (false);
		player.transform.position = new Vector3 (0, 1, 6);
		Engine.Frame ();

		// Too dear: the red X shows and a gaze buys nothing; looking away brings the price back.
		Assert.InRange (Choose (sword.price, sword.yes), 2, 2.05f);
		Engine.Run (2.2f);
		Assert.True (sword.yes.redXIcon.activeSelf && sword.yes.gameObject.activeSelf);
		Assert.Equal (30, GameControl.control.progressIntegers ["Gold"]);
		sword.yes.SetGazedAt (false);
		Engine.Frame ();
		Assert.False (sword.yes.gameObject.activeSelf);
		Assert.True (sword.price.gameObject.activeSelf);

		Choose (shield.price, shield.yes);
		float start = Time.time;
		while (GameControl.control.progressIntegers ["Gold"] == 30) {
			Engine.Frame ();
		}
		Assert.InRange (Time.time - start, 2, 2.05f);
		shield.yes.SetGazedAt (false);
		Assert.False (shield.yes.redXIcon.activeSelf);
		Assert.Equal (5, GameControl.control.progressIntegers ["Gold"]);
		Assert.True (GameControl.control.inventoryBools ["Shield"]);
		Assert.True (File.Exists (SaveFile ("IB")));
		Assert.Equal ("Your gold:\n5", shield.item.goldTextMesh.text);
		Assert.False (shield.price.gameObject.activeSelf || shield.yes.gameObject.activeSelf);
		Engine.Run (2);
		Assert.Equal (new Vector3 (0, 1.1f, 6), shield.item.transform.position);
		Engine.Run (1.1f);
		Assert.True (shield.item == null);
		Assert.Equal (store.storeBagIconObject.transform.position, shield.item.transform.position);

		// With the shield owned, the sword's price still comes back when its Yes is looked away from.
		Choose (sword.price, sword.yes);
		sword.yes.SetGazedAt (false);
		Engine.Frame ();
		Assert.True (sword.price.gameObject.activeSelf);
	}
}
