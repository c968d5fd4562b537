/*
 * Drives the VR headset login through the scripted engine. Build puts a player beside a gazeable
 * headset, with bedroom and VR-room meshes. Each test gazes at the headset or at a button and
 * advances simulated time with Engine.Run. It then checks positions, HUD animator flags, active
 * meshes and colliders at fixed moments. The login-cancel, OK and logout buttons come from the
 * Button helper, and the ad test counts loads and showings through ImmersvSDK events.
 */
using Immersv;
using UnityEngine;
using Xunit;

public class HeadsetTests : SceneTest {
	MoveController player;
	Animator hud;
	InteractItem headset;
	GameObject bedroom, vrRoom;

	// The player in the bedroom by the headset; the VR room's meshes swap with the bedroom's at login.
	void Build () {
		// The first argument is the saved progress and the second the gold, as the save tests read
		// back after a reload.
		Scene.Control (1, 0);
		player = Player ();
		hud = player.HUDCanvasObject.GetComponent<Animator> ();
		bedroom = Scene.Add ("Bedroom", null, Vector3.zero);
		vrRoom = Scene.Add ("VRRoom", null, Vector3.zero, false);
		// The chained assignment gives both fields one array: the bedroom is hidden at login and
		// shown at logout, and the next line does the reverse for the VR room.
		player.VRLoginMeshDisable = player.VRLogoutMeshEnable = new [] { bedroom };
		player.VRLoginMeshEnable = player.VRLogoutMeshDisable = new [] { vrRoom };
		// A 2-unit box centred at (0.5, 1, 0.5) spans -0.5 to 1.5 in x and z, so the player at the
		// origin waypoint stands inside it.
		GameObject go = Trigger ("Headset", new Vector3 (0.5f, 1, 0.5f), 2);
		headset = go.AddComponent<InteractItem> ();
		headset.itemName = "VRHeadset";
		headset.outlineObject = Scene.Add ("Outline", go.transform, Vector3.zero, false);
		// One frame lets the new components run before any gaze.
		Engine.Frame ();
	}

	// A button with its collider and renderer, under the given parent.
	static T Button<T> (Transform parent) where T : MonoBehaviour, new() {
		// Collider and renderer go on before T, so both exist by the time T is attached.
		GameObject go = Scene.Add (typeof (T).Name, parent, Vector3.zero);
		go.AddComponent<BoxCollider> ();
		go.AddComponent<Renderer> ();
		return go.AddComponent<T> ();
	}

	[Fact]
	public void GazingAtTheHeadsetLogsIntoTheVRRoomAndCancelBringsThePlayerBack () {
		Build ();
		// 2.1 s is just past the 2 s an InteractItem gaze needs; the chair test shows 1.9 s
		// falling short.
		Scene.Gaze (headset.SetGazedAt, 2.1f);
		Assert.False (headset.GetComponent<BoxCollider> ().enabled);
		Engine.Run (2.95f);
		// Before the camera (step 1, 3 s), then just starting on to the face (step 2).
		Assert.InRange (Vector3.Distance (new Vector3 (0, 1, 0.5f), headset.transform.position), 0, 0.03f);
		Assert.Equal (new Vector3 (0, 270, 0), headset.transform.eulerAngles);
		Assert.True (hud.GetBool ("FadeScreenBlack"));
		// Two more seconds, 4.95 s after the gaze, bring the headset to the face and move the
		// player into the VR room while the screen is still dark.
		Engine.Run (2);
		Assert.Equal (new Vector3 (0, 0.9f, 0.2f), headset.transform.position);
		Assert.Equal (new Vector3 (244, -41, -501), player.transform.position);
		Assert.True (vrRoom.activeSelf);
		Assert.False (bedroom.activeSelf || hud.GetBool ("FadeScreenClear"));
		Engine.Run (1);
		Assert.True (hud.GetBool ("FadeScreenClear"));

		ButtonVRLoginCancel cancel = Button<ButtonVRLoginCancel> (null);
		cancel.VRHeadset = headset.gameObject;
		// The trigger is still set from login, so clearing it lets the later check prove that the
		// cancel gaze sets it again.
		hud.ResetTrigger ("FadeScreenBlack");
		// Audio playing here lets the later check show that cancelling stops it.
		player.GetComponent<AudioSource> ().Play ();
		Engine.Frame ();
		Scene.Gaze (cancel.SetGazedAt, 2.1f);
		Assert.True (hud.GetBool ("FadeScreenBlack"));
		Engine.Run (2);
		Assert.Equal (new Vector3 (-2.8f, 5.85f, 4.2f), player.transform.position);
		Assert.True (bedroom.activeSelf);
		Assert.False (vrRoom.activeSelf || player.GetComponent<AudioSource> ().isPlaying);
		// 7.9 s after the cancel gaze the headset is still not gazeable.
		Engine.Run (5.9f);
		Assert.False (headset.GetComponent<BoxCollider> ().enabled);
		// A glance as it becomes selectable again does not take it: a second login needs a full gaze.
		Scene.Gaze (headset.SetGazedAt, 0.1f);
		Engine.Frame ();
		Assert.Equal (new Vector3 (-3.25f, 5.37f, 4.63f), headset.transform.position);
		Assert.Equal (new Vector3 (0, 40, 0), headset.transform.eulerAngles);
		Assert.True (headset.GetComponent<BoxCollider> ().enabled);
	}

	[Fact]
	public void TheOKButtonOpensLevelZeroThroughThePortalFade () {
		Build ();
		// Level 0 starts inactive at (100, 0, 100) with a spawn at local (1, 0, 1), so arriving at
		// the spawn puts the player at (101, 0, 101).
		GameObject level = Scene.Add ("Level0", null, new Vector3 (100, 0, 100), false);
		Scene.Add ("Spawn", level.transform, new Vector3 (1, 0, 1));
		// The prop is inactive inside an active Props group, so the later check shows that opening
		// the level activates it too.
		GameObject prop = Scene.Add ("Prop", Scene.Add ("Props", level.transform, Vector3.zero).transform, Vector3.zero, false);
		player.VRGameLevels = new [] { level };
		GameObject panel = Scene.Add ("LoginPanel", null, Vector3.zero);
		panel.AddComponent<Animator> ();
		ButtonVRLoginOK ok = Button<ButtonVRLoginOK> (panel.transform);
		Engine.Frame ();

		Scene.Gaze (ok.SetGazedAt, 2.1f);
		Assert.True (panel.GetComponent<Animator> ().GetBool ("Disappear"));
		// The fade quad is the player's second child, switched on and still clear as soon as OK is
		// gazed.
		Renderer fade = player.transform.GetChild (1).GetComponent<Renderer> ();
		Assert.True (fade.gameObject.activeSelf);
		Assert.Equal (Color.clear, fade.material.color);
		// The fade is black by 2.95 s with the level still off, the level is on by 4.95 s, and the
		// fade is clear 2 s after that.
		Engine.Run (2.95f);
		Assert.Equal (Color.black, fade.material.color);
		Assert.False (level.activeSelf);
		Engine.Run (2);
		Assert.True (level.activeSelf && prop.activeSelf);
		Assert.Equal (new Vector3 (101, 0, 101), player.transform.position);
		Assert.True (player.GetComponent<AudioSource> ().isPlaying);
		Engine.Run (2);
		Assert.Equal (Color.clear, fade.material.color);
	}

	[Fact]
	public void TheLogoutButtonSwitchesTheCubeOffAWhileAndTheCubeAnimatesWithTheGaze () {
		Scene.Control (1, 0);
		Player ();
		GameObject cube = Scene.Add ("LoginCube", null, new Vector3 (0, 1, 3));
		cube.AddComponent<SphereCollider> ();
		cube.AddComponent<Renderer> ();
		Animator animator = cube.AddComponent<Animator> ();
		LoginCube login = cube.AddComponent<LoginCube> ();
		ButtonVRLogoutCancel logout = Button<ButtonVRLogoutCancel> (cube.transform);
		Engine.Frame ();

		// While gazed, AnimSpeed is 1 until the animation is 0.95 through, then 0, so it holds
		// near the end.
		login.SetGazedAt (true);
		foreach (var step in new [] { (0.5f, 1f), (0.95f, 0f) }) {
			Engine.SetNormalizedTime (animator, step.Item1);
			Engine.Frame ();
			Assert.Equal (step.Item2, animator.GetFloat ("AnimSpeed"));
		}
		// Ungazed, it runs backwards at -1 until 0.05, then stops near the start.
		login.SetGazedAt (false);
		foreach (var step in new [] { (0.5f, -1f), (0.05f, 0f) }) {
			Engine.SetNormalizedTime (animator, step.Item1);
			Engine.Frame ();
			Assert.Equal (step.Item2, animator.GetFloat ("AnimSpeed"));
		}

		// The cube's collider goes off at the logout gaze and comes back between 2.8 and 3 s
		// later.
		Scene.Gaze (logout.SetGazedAt, 2.1f);
		Assert.False (cube.GetComponent<SphereCollider> ().enabled);
		Engine.Run (2.8f);
		Assert.False (cube.GetComponent<SphereCollider> ().enabled);
		Engine.Run (0.2f);
		Assert.True (cube.GetComponent<SphereCollider> ().enabled);
	}

	[Fact]
	public void AnAdLoadedAtStartIsShownAtLoginAndTheNextOneLoaded () {
		Build ();
		int ready = 0, shown = 0;
		// ready counts loaded ads and shown counts completed showings.
		ImmersvSDK.Ads.OnAdReady += () => ready++;
		ImmersvSDK.Ads.OnAdComplete += result => shown++;
		new GameObject ("Ads").AddComponent<ImmersvAdShow> ();
		Engine.Frame ();
		// One frame after ImmersvAdShow is added, an ad is loaded and flagged ready.
		Assert.True (GameControl.control.ReadyToShowAd);
		Assert.Equal (1, ready);

		Scene.Gaze (headset.SetGazedAt, 2.1f);
		// The ad completes between 4.9 and 5 s after the gaze, and the next one is loaded by then.
		Engine.Run (4.9f);
		Assert.Equal (0, shown);
		Engine.Run (0.1f);
		Assert.Equal (1, shown);
		Assert.Equal (2, ready);

		// With the flag cleared, sending step 3 directly shows no ad, so that step depends on
		// ReadyToShowAd.
		GameControl.control.ReadyToShowAd = false;
		player.gameObject.SendMessage ("LogIntoVRStep3", headset.gameObject);
		Assert.Equal (1, shown);
	}
}
