/*
 * Tests single components on objects built directly with the Kit helpers and the host, without a
 * scene: a button that shifts its content, the spawn point's trigger reports and an animated
 * button's sprite. Host.Frames advances time where the component's behaviour needs it.
 */
using System.Collections.Generic;
using dorveno;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// a pressed button's content shift and the spawn point's reports
public class ComponentTests : GameTest
{
	[Fact]
	public void PressedButtonShiftsItsContentWhilePressed()
	{
		UI.ButtonContentAnimator btn = Kit.Ui("btn", null).gameObject.AddComponent<UI.ButtonContentAnimator>();
		btn.transition = Selectable.Transition.SpriteSwap;
		Transform label = Kit.Ui("label", btn.transform, 0, 5);
		PointerEventData e = new PointerEventData(EventSystem.current);
		List<float> ys = new List<float>();
		// The order is down, exit, enter, up, enter; the label's y is read after each step.
		foreach (System.Action<PointerEventData> step in new System.Action<PointerEventData>[] { btn.OnPointerDown, btn.OnPointerExit, btn.OnPointerEnter, btn.OnPointerUp, btn.OnPointerEnter })
		{
			step(e);
			ys.Add(label.localPosition.y);
		}
		// Pressing moves the label from 5 to -4, leaving puts it back, coming back while still
		// pressed moves it down again, and entering after release leaves it at 5.
		Assert.Equal(new[] { -4f, 5f, -4f, 5f, 5f }, ys);

		btn.interactable = false;
		// A non-interactable button must not shift on press.
		btn.OnPointerDown(e);
		Assert.Equal(5f, label.localPosition.y);
	}

	static tankobject Tank(string name, SO_TYPE tag)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<BoxCollider>();
		// At x 520 the tank starts outside the spawn box, which spans 498 to 502.
		go.transform.position = new Vector3(520, 0, 0);
		tankobject t = go.AddComponent<tankobject>();
		t.objTag = tag;
		return t;
	}

	[Fact]
	public void SpawnPointReportsAVehicleEnteringAndLeaving()
	{
		GameObject go = new GameObject("spawn");
		go.transform.position = new Vector3(500, 0, 0);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(4, 4, 4);
		spawnpoint point = go.AddComponent<spawnpoint>();
		List<string> reports = new List<string>();
		point.OnTriggerIn = c => reports.Add("in " + c.name);
		point.OnTriggerOut = c => reports.Add("out " + c.name);

		// The tank tagged VEHICLE is reported on the way in and out; the PLAYER-tagged one passes
		// through unreported.
		foreach (tankobject t in new[] { Tank("bot", SO_TYPE.VEHICLE), Tank("player", SO_TYPE.PLAYER) })
		{
			t.transform.position = go.transform.position;
			// Two frames for each move let the trigger register the change.
			Host.Frames(2);
			t.transform.position = new Vector3(520, 0, 0);
			Host.Frames(2);
		}
		Assert.Equal(new[] { "in bot", "out bot" }, reports);
	}

	[Fact]
	public void AnimatedButtonKeepsItsOwnSpriteThroughADisable()
	{
		Image img = Kit.Image("btn", null);
		Sprite own = img.sprite = new Sprite(), anim = new Sprite();
		img.gameObject.AddComponent<UI.AnimateBtn>().m_animSprite = anim;
		// After 30 frames, 0.6 s, the image shows the animation sprite.
		Host.Frames(30);
		Assert.Same(anim, img.sprite);

		img.gameObject.SetActive(false);	// in its animated half
		img.gameObject.SetActive(true);
		// 55 frames, 1.1 s, must end on the button's own sprite, so the disable in mid-animation
		// must not leave the animation sprite in its place.
		Host.Frames(55);	// 0.5 s animated, then its own again
		Assert.Same(own, img.sprite);
	}
}
