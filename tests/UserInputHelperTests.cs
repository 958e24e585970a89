/*
 * Tests that UserInputHelper turns touch phases into mouse events on stage clips. Each test builds
 * two clips that log every event as "name:type", feeds a touch phase through Engine.SetTouches and
 * calls handleUserInput once per phase. Parallel runs are disabled for the assembly because every
 * test resets and drives the same static scene and touch state.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.ui;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UserInputHelperTests
{
	// Two sized clips side by side on the stage, with no parent in common but the stage.
	static List<string> Setup(out UserInputHelper helper)
	{
		RulesScene.Fresh();
		Stage stage = new Stage();
		List<string> seen = new List<string>();
		foreach (string name in new[] { "left", "right" })
		{
			MovieClip clip = new MovieClip("Flash/slotdozer.swf:" + name);
			clip.name = name;
			clip.SetSize(100f, 100f);
			// The left clip spans x 0 to 100 and the right spans 200 to 300, so a touch at 50 hits
			// left and one at 250 hits right.
			clip.x = name == "left" ? 0f : 200f;
			stage.addChild(clip);
			foreach (string type in new[] { MouseEvent.MOUSE_DOWN, MouseEvent.MOUSE_UP, MouseEvent.CLICK })
				clip.addEventListener(type, (CEvent e) => seen.Add(((DisplayObject)e.currentTarget).name + ":" + e.type));
		}
		helper = new UserInputHelper(stage);
		return seen;
	}

	// Screen y grows upward: a stage point at y 50 is screen y (height - 50).
	static void Touch(UserInputHelper helper, float x, TouchPhase phase)
	{
		// Every call reuses touch id 0, so successive calls act as phases of one touch.
		Engine.SetTouches(new Touch(0, new Vector2(x, Screen.height - 50f), phase));
		helper.handleUserInput();
	}

	[Fact]
	public void TouchThatBeginsAndEndsOnAClipClicksIt()
	{
		List<string> seen = Setup(out UserInputHelper helper);
		Touch(helper, 50f, TouchPhase.Began);
		Touch(helper, 50f, TouchPhase.Ended);
		Assert.Equal(new[] { "left:mouseDown", "left:mouseUp", "left:click" }, seen);
	}

	[Fact]
	public void TouchThatEndsOnAnotherClipClicksNothing()
	{
		List<string> seen = Setup(out UserInputHelper helper);
		Touch(helper, 50f, TouchPhase.Began);
		Touch(helper, 250f, TouchPhase.Ended);
		Assert.Contains("left:mouseDown", seen);
		// A press on left and a release on right gives a click to neither clip.
		Assert.DoesNotContain(seen, s => s.EndsWith(":click"));
	}

	[Fact]
	public void CancelledTouchReleasesItsClipAndTheNextTouchPresses()
	{
		List<string> seen = Setup(out UserInputHelper helper);
		Touch(helper, 50f, TouchPhase.Began);
		// As the expected list shows, a cancel still sends left its mouseUp and click.
		Touch(helper, 50f, TouchPhase.Canceled);
		Touch(helper, 250f, TouchPhase.Began);
		Assert.Equal(new[] { "left:mouseDown", "left:mouseUp", "left:click", "right:mouseDown" }, seen);
	}
}
