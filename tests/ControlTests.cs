/*
 * Exercises the shared UI controls on either the sample leaderboard scene from Board(false) or a
 * lone target object from Target. Input is driven through Scene.Press, Move, Release, Wait and
 * Frame. Signals are recorded by the Probe objects that Listen attaches, and sounds are checked in
 * the console text that Output captures. Private fields are read by reflection or written with
 * Scene.Set. Every test relies on the Harness constructor having cleared objects, prefs and
 * services first.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The shared UI scripts: buttons, drag, the effects toggle, the ad warning and Spine animation.
/// </summary>
public class ControlTests : Harness
{
	/// <summary>
	/// A camera with InputManager and a 100 by 100 box at (500, 500) carrying T.
	/// </summary>
	private static T Target<T>() where T : Component
	{
		new GameObject("Camera").AddComponent<InputManager>();
		var target = new GameObject("Target");
		target.transform.position = new Vector3(500, 500, 0);
		var component = target.AddComponent<T>();
		// Nothing here adds a BoxCollider2D, so T must bring one with it or this line fails.
		target.GetComponent<BoxCollider2D>().size = new Vector2(100, 100);
		return component;
	}

	[Fact]
	public void J10_ClickButtonClicksOnTapShrinksWhilePressedAndIgnoresDragsAndDisabled()
	{
		Board(false);
		var back = GameObject.Find("Back").GetComponent<ClickButton>();
		var clicks = Listen(back.ON_CLICK);

		Scene.Press("Back");
		// The pressed look (scale 0.9, blue 0.7) is expected only after a frame has run with the
		// button held.
		Scene.Frame();
		Assert.Equal(0.9f, back.transform.localScale.x, 3);
		Assert.Equal(0.7f, back.GetComponent<tk2dSprite>().color.b, 3);
		// Release plays Button_1 at once, but the click signal is counted only after the next
		// Frame.
		Assert.Contains("Playing Button_1", Output(Scene.Release));
		Scene.Frame();
		Assert.Single(clicks.got);
		Assert.Equal(1f, back.transform.localScale.x);

		Scene.Press("Back");
		// The 20 px move turns the press into a drag, so this release and the tap while disabled
		// must both leave the click count at one.
		Scene.Move(0, 20);
		Scene.Release();
		back.isEnabled = false;
		Tap("Back");
		Assert.Single(clicks.got);
	}

	[Fact]
	public void J11_ClickableDispatchesPressAndReleaseOnItself()
	{
		var clickable = Target<Clickable>();
		// ON_PRESS and ON_RELEASE are non-public instance fields, read by reflection; a rename
		// makes GetField return null and this line throw.
		var pressed = Listen((Signal)typeof(Clickable).GetField("ON_PRESS", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(clickable));
		var released = Listen((Signal)typeof(Clickable).GetField("ON_RELEASE", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(clickable));

		Tap("Target");
		Scene.Press("Target");
		Scene.Move(20, 0);
		Scene.Release();

		// The tap and the dragged press both dispatch ON_PRESS, but only the tap's release
		// dispatches ON_RELEASE, so the 20 px drag suppresses it.
		Assert.Equal(2, pressed.got.Count);
		Assert.Single(released.got);
	}

	[Fact]
	public void J12_DraggableSignalsADragOnceHeldLongEnoughButNotWhileLoading()
	{
		var draggable = Target<Draggable>();
		// Scene.Set writes cam and Layer by name; mask value 1 selects layer 0 only.
		Scene.Set(draggable, "cam", GameObject.Find("Camera").GetComponent<Camera>());
		Scene.Set(draggable, "Layer", (LayerMask)1);
		var drags = Listen(Draggable.ON_DRAG);

		Scene.Press("Target");
		// At 0.06 s only a false has been dispatched, and by 0.16 s the latest value is true, so
		// the hold threshold lies between the two.
		Scene.Wait(0.06f);
		Assert.Equal(new object[] {false}, drags.got);
		Scene.Wait(0.1f);
		Assert.Equal(true, drags.got[drags.got.Count - 1]);
		Scene.Release();
		Assert.Equal(false, drags.got[drags.got.Count - 1]);

		// Once any Loading object exists, a 0.2 s hold must dispatch nothing.
		new GameObject("Loading").AddComponent<Loading>();
		int count = drags.got.Count;
		Scene.Press("Target");
		Scene.Wait(0.2f);
		Assert.Equal(count, drags.got.Count);
	}

	[Fact]
	public void J13_EffectsToggleSwitchesTheSettingAndSoundsOnlyWhileOn()
	{
		Board(false);

		// Turning effects off plays Button_3 and turning them on plays Button_1; each Output
		// captures only its own tap's console text.
		string off = Output(() => Tap("Effects"));
		Assert.False(Sound.FXEnabled);
		Assert.Equal("toggle_off", Sprite("Effects"));
		string on = Output(() => Tap("Effects"));
		Assert.True(Sound.FXEnabled);

		Assert.Contains("Playing Button_3", off);
		Assert.DoesNotContain("Playing Button_1", off);
		Assert.DoesNotContain("Playing Button_3", on);
		Assert.Contains("Playing Button_1", on);
	}

	[Fact]
	public void J14_AdButtonPulsesUntilTheWarningIsConfirmedAndCloseOnlyHides()
	{
		Board(false);
		var ad = GameObject.Find("AdButton").transform;
		var warning = GameObject.Find("AdWarning");
		var confirmed = Listen(AdWarningController.ON_WARNING_CONFIRMED);

		// Close hides the warning but leaves SeenAdWarning unset, which GetInt reads as 0, and the
		// ad button keeps changing scale.
		Tap("AdWarning/Close");
		Assert.False(warning.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("SeenAdWarning"));
		float before = ad.localScale.x;
		Scene.Wait(0.1f);
		Assert.NotEqual(before, ad.localScale.x);

		warning.SetActive(true);
		Tap("AdWarning/OK");
		Assert.False(warning.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("SeenAdWarning"));
		Assert.Single(confirmed.got);
		// The frame lets the confirmed warning stop the pulse before the baseline scale is taken;
		// 0.1 s later the scale must be unchanged.
		Scene.Frame();
		before = ad.localScale.x;
		Scene.Wait(0.1f);
		Assert.Equal(before, ad.localScale.x);
	}

	[Fact]
	public void J15_SpineAnimationSetsQueuesAndClearsTrackZero()
	{
		// The bool arguments are passed as they stand. Only two things are checked: which
		// animation ends up current, and that the controller reports the skeleton's timeScale of
		// 2.
		var o = new GameObject("Rider");
		var skeleton = o.AddComponent<SkeletonAnimation>();
		var spine = o.AddComponent<SpineAnimationController>();
		skeleton.timeScale = 2;

		spine.UpdateState("run", true, false);
		spine.UpdateState("jump", false, true, 0.5f);
		// The queued second call leaves run current, and clear empties it to null.
		Assert.Equal("run", spine.currentAnimation);
		spine.UpdateState("clear", false, false);
		Assert.Null(spine.currentAnimation);
		spine.UpdateState("idle", true, true);
		Assert.Equal("idle", spine.currentAnimation);
		Assert.Equal(2, spine.timeScale);
	}
}
