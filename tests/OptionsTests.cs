/*
 * Tests the options dialog from the start screen and the battle menu: quality, sound, environment,
 * the fps display, the control mode and the language. Results are checked against the save read
 * back from storage and against the engine settings they drive. The language tests restart the
 * host to see what a later or first run picks up.
 */
using System;
using System.IO;
using System.Reflection;
using DynamicShadowProjector;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : GameTest
{
	static void AssertOptions(int quality, int sound, int env, int fps)
	{
		// The save is dropped first so the values come from storage, not from the object still in
		// memory.
		ForgetSave();
		Assert.Equal(new[] { quality, sound, env, fps }, new[] { Save.m_qualityLevel, Save.m_sound, Save.m_AdditionalEnv, PlayerPrefs.GetInt("show_fps") });
		Assert.Equal(quality, QualitySettings.GetQualityLevel());
		Assert.Equal(sound == 1, AudioListener.volume == 1f && !AudioListener.pause);
		// Environment choice 0 means the extra environment is on.
		Assert.Equal(env == 0, OptionsDlg.AdditionalEnviromentIsOn);
	}

	[Fact]
	public void ApplyKeepsTheOptionsAndCancelChangesNothing()
	{
		Run("frames 2", "click Options", "frames 1");
		Assert.Contains("Sound [dropdown 1 \"On\"]", Run("screen"));	// a new player's sound stays on
		Assert.True(AudioListener.volume == 1f && !AudioListener.pause);
		Run("pick Quality 0", "pick Sound 0", "pick Environment 1", "toggle ShowFps", "click Apply", "frames 1");
		AssertOptions(0, 0, 1, 1);

		// Every choice is changed and then cancelled, so the stored values must be the ones
		// applied before.
		Run("click Options", "pick Quality 1", "pick Sound 1", "pick Environment 0", "toggle ShowFps", "click Cancel", "frames 1");
		AssertOptions(0, 0, 1, 1);
		// Clears OptionsDlg's static flag so this test's choice is not carried into the tests that
		// follow.
		typeof(OptionsDlg).GetField("s_additionalEnviromentIsOn", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	// in a battle: only the chosen mode's controls panel is active; the camera's shadows follow the quality
	[Fact]
	public void BattleFollowsTheControlModeAndTheQuality()
	{
		Run("frames 3", "click Start", "frames 1", "click Desert", "click Start", "frames 3");
		Assert.NotNull(Active("Controls0"));
		Assert.Null(Active("Controls1"));

		Run("click Menu", "click BattleOptions", "frames 1", "click Controls", "frames 1", "click Control1", "frames 1");
		Assert.Contains("ControlsPage selected=Control1", Run("screen"));
		Assert.Null(Active("Controls0"));
		Assert.NotNull(Active("Controls1"));
		ForgetSave();
		Assert.Equal(1, Save.m_ControlId);

		// Inactive children are included, since at quality 2 the shadow object is turned off.
		ShadowTextureRenderer shadows = Scene<GameCamera>().GetComponentInChildren<ShadowTextureRenderer>(true);
		Run("click ControlsBack", "click Cancel");
		foreach (int q in new[] { 0, 1, 2 })
		{
			Run("click BattleOptions", "frames 1", "pick Quality " + q, "click Apply", "frames 1");
			// Qualities 0 and 1 keep shadows on at 512 by 512, with x4 sampling at 0 and x1 at 1;
			// quality 2 turns them off.
			Assert.Equal(q < 2, shadows.gameObject.activeSelf);
			if (q < 2)
			{
				Assert.Equal(new[] { 512, 512 }, new[] { shadows.textureWidth, shadows.textureHeight });
				Assert.Equal(q == 0 ? ShadowTextureRenderer.TextureMultiSample.x4 : ShadowTextureRenderer.TextureMultiSample.x1, shadows.multiSampling);
			}
		}
	}

	static string OptionsLabel()
	{
		return Active("Options").GetComponentInChildren<Text>().text;
	}

	[Fact]
	public void ChosenLanguageRewritesTextsAndDropdownsAndIsKept()
	{
		Run("frames 2", "click Options", "frames 1", "click Language", "click PL", "frames 1");
		Assert.Equal("Opcje", OptionsLabel());
		Assert.Equal("Wysoka", Active("Quality").GetComponent<Dropdown>().options[2].text);
		Assert.NotNull(Active("LangPL"));
		Assert.Null(Active("LangEN"));

		// The restart keeps the same data folder, so the stored language 2 must bring the Polish
		// label back.
		Host.Reset();
		Commands.Start();
		Run("frames 2");
		Assert.Equal(2, PlayerPrefs.GetInt("language"));
		Assert.Equal("Opcje", OptionsLabel());
	}

	[Fact]
	public void FirstRunTakesTheSystemLanguage()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		try
		{
			foreach (string system in new[] { "ru_RU.UTF-8", "en_US.UTF-8" })
			{
				Environment.SetEnvironmentVariable("LANG", system);
				// A fresh data folder makes each pass a first run that must follow LANG.
				Environment.SetEnvironmentVariable("WARBOXES_DATA", Directory.CreateTempSubdirectory("warboxes").FullName);
				Host.Reset();
				ForgetSave();
				Commands.Start();
				Run("frames 2");
				Assert.Equal(system.StartsWith("ru") ? ELanguage.RU : ELanguage.EN, LocalizedText.Language);
				Assert.Equal(system.StartsWith("ru") ? "Настройки" : "Options", OptionsLabel());
			}
		}
		finally
		{
			// LANG is restored even when an assertion fails, so later tests see the original
			// value.
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}
}
