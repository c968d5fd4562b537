/*
 * Exercises small trigger and effect components, one at a time, on the shared body or a new
 * object. Move places the body in or out of a trigger box and runs one frame. The tests then check
 * meshes shown or hidden, layers changed, sounds started, objects destroyed or switched off, an
 * outline pulsing and a frame-rate readout.
 */
using UnityEngine;
using Xunit;

public class SceneryTests : SceneTest {
	/// <summary>
	/// Far above every trigger, all of which sit at y 0, so a body here touches none.
	/// </summary>
	static readonly Vector3 away = new Vector3 (0, 100, 0);
	GameObject body;

	// A body with a unit box collider and a Rigidbody, out of every trigger.
	void Body (string tag) {
		body = Scene.Add ("Body", null, away);
		body.tag = tag;
		body.AddComponent<BoxCollider> ();
		// In Unity, trigger messages need a Rigidbody on one of the two colliders.
		body.AddComponent<Rigidbody> ();
	}

	// Moves the body to the offset from the trigger, or away, and runs a frame.
	void Move (GameObject trigger, Vector3 offset) {
		// A null trigger sends the body back away, which counts as leaving whatever it was in.
		body.transform.position = trigger == null ? away : trigger.transform.position + offset;
		Engine.Frame ();
	}

	[Fact]
	public void MeshesAndLayersFollowWhereThePlayerEnters () {
		Body ("Player");
		// A 2-unit trigger spans -1 to 1, so a unit box at 1.2 on an axis overlaps it from that
		// side.
		GameObject onOff = Trigger ("OnOff", Vector3.zero, 2), mesh = new GameObject ("Mesh");
		TriggerMeshOnOff toggle = onOff.AddComponent<TriggerMeshOnOff> ();
		toggle.meshesToToggle = new [] { mesh };
		// Checked axes, negativeAxis, where the player enters, whether the mesh then shows.
		foreach (var c in new [] {
			(x: false, y: false, z: true, negative: false, at: new Vector3 (0, 0, 1.2f), shown: false),
			(x: false, y: false, z: true, negative: false, at: new Vector3 (0, 0, -1.2f), shown: true),
			(x: false, y: false, z: true, negative: true, at: new Vector3 (0, 0, 1.2f), shown: true),
			(x: false, y: true, z: false, negative: false, at: new Vector3 (0, 1.2f, 0), shown: false),
			(x: true, y: false, z: true, negative: false, at: new Vector3 (1.2f, 0, -1.2f), shown: false) }) {
			(toggle.checkX, toggle.checkY, toggle.checkZ, toggle.negativeAxis) = (c.x, c.y, c.z, c.negative);
			// Starting the mesh in the opposite state makes the entry responsible for the final
			// state.
			mesh.SetActive (!c.shown);
			Move (onOff, c.at);
			Assert.Equal (c.shown, mesh.activeSelf);
			// Leaving between cases makes each case a fresh entry.
			Move (null, away);
		}

		// Ten units along x keeps this trigger clear of the first one.
		GameObject stay = Trigger ("Stay", new Vector3 (10, 0, 0), 2);
		stay.AddComponent<TriggerStayMeshOn> ().meshToTrigger = mesh;
		// With the body away, the mesh stays hidden.
		Engine.Frame ();
		Assert.False (mesh.activeSelf);
		Move (stay, Vector3.zero);
		Engine.Frame ();
		Assert.True (mesh.activeSelf);
		Move (null, away);
		// Leaving hides the mesh again.
		Assert.False (mesh.activeSelf);

		GameObject once = Trigger ("Once", new Vector3 (20, 0, 0), 2);
		once.AddComponent<TriggerSelfOff> ();
		// The trigger switches off its own object on entry.
		Move (once, Vector3.zero);
		Assert.False (once.activeSelf);

		GameObject layer = Trigger ("Layer", new Vector3 (30, 0, 0), 2);
		TriggerChangeLayer change = layer.AddComponent<TriggerChangeLayer> ();
		(change.objectToChange, change.changeOnEnter, change.changeOnExit, change.enterLayer, change.exitLayer) = (mesh, true, true, 9, 4);
		// Entering sets layer 9 and leaving sets layer 4.
		Move (layer, Vector3.zero);
		Assert.Equal (9, mesh.layer);
		Move (null, away);
		Assert.Equal (4, mesh.layer);
		// An untagged body leaves the layer at 4, so only a body tagged "Player" sets the trigger
		// off here.
		body.tag = "Untagged";
		Move (layer, Vector3.zero);
		Assert.Equal (4, mesh.layer);
	}

	[Fact]
	public void SoundsPlayOnEntryAtRandomAndOnFootsteps () {
		Body ("Player");
		GameObject speaker = Scene.Add ("Speaker", null, Vector3.zero);
		AudioSource audio = speaker.AddComponent<AudioSource> ();
		GameObject once = Trigger ("Once", Vector3.zero, 2);
		// The trigger is the speaker's child and plays the speaker's AudioSource.
		once.transform.SetParent (speaker.transform);
		once.AddComponent<PlaySoundOnce> ();
		Engine.Frame ();
		Assert.False (audio.isPlaying);
		Move (once, Vector3.zero);
		Assert.True (audio.isPlaying);
		// The trigger object is destroyed after playing, so it fires once.
		Assert.True (once == null);

		// Created inactive and switched on only after its clips and maxTime are set.
		GameObject random = Scene.Add ("Random", null, away, false);
		AudioSource randomAudio = random.AddComponent<AudioSource> ();
		RandomSoundEffect effect = random.AddComponent<RandomSoundEffect> ();
		effect.clips = new [] { new AudioClip (), new AudioClip () };
		effect.maxTime = 3;
		random.SetActive (true);
		Engine.Frame ();
		Assert.True (randomAudio.isPlaying);
		// After the play at activation, stopping the source makes the next play visible; it comes
		// between 1.96 and 3.02 s later, within maxTime 3.
		randomAudio.Stop ();
		Engine.Run (1.96f);
		Assert.False (randomAudio.isPlaying);
		Engine.Run (1.06f);
		Assert.True (randomAudio.isPlaying);
		Assert.Contains (randomAudio.clip, effect.clips);
		// Each play randomizes pitch and volume within these ranges.
		Assert.InRange (randomAudio.pitch, 0.8f, 1.2f);
		Assert.InRange (randomAudio.volume, 0.7f, 1);

		FootstepSounds steps = speaker.AddComponent<FootstepSounds> ();
		(steps.footstepL, steps.footstepR) = (new AudioClip (), new AudioClip ());
		Engine.Frame ();
		foreach (var step in new [] { ("FootstepLeft", steps.footstepL), ("FootstepRight", steps.footstepR) }) {
			// Stopping first means isPlaying shows a new play for each message.
			audio.Stop ();
			speaker.SendMessage (step.Item1);
			Assert.True (audio.isPlaying);
			Assert.Same (step.Item2, audio.clip);
		}
	}

	[Fact]
	public void ParticlesOutlinesFrameRateAndSelfSwitching () {
		GameObject burst = new GameObject ("Burst"), spark = new GameObject ("Spark");
		burst.AddComponent<ParticleSystem> ();
		burst.AddComponent<AutoDestroyParticles> ();
		spark.AddComponent<ParticleSystem> ();
		spark.AddComponent<AutoDestroyParticles> ().OnlyDeactivate = true;
		// Both are alive at 4.9 s; by 5.5 s Burst is destroyed, while Spark, with OnlyDeactivate,
		// is only switched off.
		Engine.Run (4.9f);
		Assert.False (burst == null || !spark.activeSelf);
		Engine.Run (0.6f);
		Assert.True (burst == null);
		Assert.False (spark == null || spark.activeSelf);

		GameObject outline = new GameObject ("Outline");
		Material material = outline.AddComponent<Renderer> ().material;
		outline.AddComponent<FadeOutlineColor> ();
		// The outline is clear at 0.5 s and white at 1 s.
		Engine.Run (0.5f);
		Assert.Equal (Color.clear, material.color);
		Engine.Run (0.5f);
		Assert.Equal (Color.white, material.color);
		// Hidden and shown again, it runs one pulse, restarted at the show.
		for (int i = 0; i < 5; i++) {
			outline.SetActive (false);
			Engine.Run (0.36f);
			outline.SetActive (true);
			Engine.Run (0.1f);
		}
		// 0.1 + 0.4 s after the last show matches the 0.5 s clear point of the first pulse, and a
		// single iTween shows that the re-shows don't pile up tweens.
		Engine.Run (0.4f);
		Assert.Equal (Color.clear, material.color);
		Assert.Single (Object.FindObjectsOfType<iTween> ());

		FPSDisplay fps = new GameObject ("FPS").AddComponent<FPSDisplay> ();
		fps.fpsText = fps.gameObject.AddComponent<TextMesh> ();
		Engine.Run (2);
		Assert.Equal ("50", fps.fpsText.text);

		EnableDisableSelf self = new GameObject ("Self").AddComponent<EnableDisableSelf> ();
		self.DisableSelf ();
		Assert.False (self.gameObject.activeSelf);
		self.EnableSelf ();
		Assert.True (self.gameObject.activeSelf);
	}
}
