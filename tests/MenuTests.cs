/*
 * Plays the name, main menu, customize and quit screens through Game.Do commands, then checks
 * screen dumps, GUI controls and PlayerPrefs. Named, Control and Find are shared with MatchTests
 * through its static import. The assembly attribute turns off xUnit's parallel runs, since every
 * test reads shared static state such as GUI.screen, Engine.objects and PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The menu scenes, driven through the host as a player would
public class MenuTests {
	/// <summary>
	/// Types the name into field 1 and continues, so the tests that use it start from the main
	/// menu.
	/// </summary>
	public static Game Named(string name = "Alice") {
		Game game = new Game();
		game.Do("type 1 " + name);
		game.Do("click Continue");
		return game;
	}

	public static Drawn Control(string text) {
		// Matches the plain text exactly and returns null when no control has it.
		return GUI.screen.FirstOrDefault(d => d.plain == text);
	}

	public static T Find<T>() where T : class {
		// The first object in Engine.objects that carries a T wins; First throws when there is
		// none.
		return Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null);
	}

	[Fact]
	public void NameScreenSavesTheNameFadesToTheMenuAndQuits() {
		Game game = new Game();
		game.Do("type 1 Al");
		game.Do("click Continue");
		game.Do("click Quit");
		// A two-letter name is refused: Quit doesn't end the game, the name screen stays, and
		// nothing is saved.
		Assert.False(game.over);
		Assert.NotNull(Control("Continue"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("PlayerName"));

		game.Do("type 1 Alice");
		// Pressing Continue through GUI.Input lets Run time the fade: the name is saved within 0.1
		// s, and Play stays disabled until about a second later.
		GUI.Input("button", "Continue", null);
		game.Run(0.1f);
		Assert.Equal("Alice", PlayerPrefs.GetString("PlayerName"));
		Assert.True(Control("Play").disabled);
		game.Run(1);
		Assert.False(Control("Play").disabled);

		game.Do("click Customize");
		// Menu returns to the name screen with the saved name filled in.
		Assert.Contains("[1] field Alice", game.Do("click Menu"));
		game.Do("click Quit");
		Assert.True(game.over);
	}

	[Fact]
	public void MainMenuOpensEachScreenAndGoesBack() {
		Game game = Named();
		Assert.Contains("button Refresh", game.Do("click Play"));
		Assert.Contains("button Play", game.Do("click Back"));
		Assert.Contains("button Create Game", game.Do("click Create"));
		game.Do("click Back");
		Assert.Contains("label Are you sure you want to exit?", game.Do("click Quit"));
		Assert.Contains("button Play", game.Do("click Cancel"));
		Assert.StartsWith("== Customize", game.Do("click Customize"));
		game.Do("click Menu");
		game.Do("click Continue");
		game.Do("click Quit");
		game.Do("click Yes");
		Assert.True(game.over);
	}

	[Fact]
	public void MenuEffectsShowTheFolderPicturesAndTheLoadingPicture() {
		Game game = new Game();
		// The folder picture is hidden on the name screen and shown once the menu is up.
		Assert.True(GUI.screen.Single(d => d.plain.StartsWith("Picture")).hidden);
		game.Do("type 1 Alice");
		game.Do("click Continue");
		Assert.Contains("texture CornerBL", game.Screen());
		Assert.Contains("texture CornerTR", game.Screen());
		Assert.False(GUI.screen.Single(d => d.plain.StartsWith("Picture")).hidden);
		GUI.Input("button", "Play", null);
		game.Run(0.5f);
		// The loading picture appears within 0.5 s of Play and is gone 1 s later.
		Assert.Contains(GUI.screen, d => d.plain.StartsWith("LoadingPicture"));
		game.Run(1);
		Assert.DoesNotContain(GUI.screen, d => d.plain.StartsWith("LoadingPicture"));
	}

	[Fact]
	public void CustomizerSavesSkinAndWeaponAndGoesBack() {
		Game game = Named();
		game.Do("click Customize");
		Customizer customizer = Find<Customizer>();
		Assert.True(customizer.M16.activeSelf);
		Assert.Contains("button Saved", game.Do("click Save"));
		// The defaults save as SKIN1M16, so the saved value joins skin and weapon names.
		Assert.Equal("SKIN1M16", PlayerPrefs.GetString("PlayerModel"));
		game.Do("click Skin2");
		game.Do("click M9");
		Assert.Equal(new[] { false, true, false }, new[] { customizer.M16.activeSelf, customizer.M9.activeSelf, customizer.AK47.activeSelf });
		// Choosing Skin2 puts that material on the soldier's renderer.
		Assert.Same(customizer.Skin2, customizer.Soldier.renderer.material);
		game.Do("click Saved");
		Assert.Equal("SKIN2M9", PlayerPrefs.GetString("PlayerModel"));
		Assert.StartsWith("== MainMenu", game.Do("click Menu"));
	}
}
