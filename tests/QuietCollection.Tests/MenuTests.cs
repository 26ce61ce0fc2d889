/*
 * Checks the main menu through the text screen: a first start shows the logo before the four
 * games, arrow keys move the highlight with a sound, and Return loads the highlighted game's scene
 * after a short fade.
 */
using System.Linq;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace QuietCollection.Tests
{
	public class MenuTests
	{
		static readonly string[] Games = { "Quiet, Please!", "Quiet Christmas", "Vacation Vexation", "Candy, Please!" };
		static readonly string[] Pictures = { "QuietPlease", "QuietXmas", "VacationVexation", "CandyPlease" };

		[Fact]
		public void StartShowsTheLogoThenTheMenu()
		{
			Screen.StartMenu();
			Assert.True(Screen.ShowsImage("BrarafenLogo"));
			Assert.False(Screen.Shows("Quiet, Please!"));

			UnityPlayer.RunFrames(200);
			Assert.All(Games, name => Assert.True(Screen.Shows(name)));
			Assert.All(Pictures, name => Assert.True(Screen.ShowsImage(name)));
			// The highlighted item is the one printed with the " [yellow]" mark, and it starts on
			// the first game.
			Assert.True(Screen.Shows("Quiet, Please! [yellow]"));
		}

		[Fact]
		public void ChoosingAGameFadesForASecondThenLoadsItsScene()
		{
			Screen.StartMenuPastLogo();
			TextScreen.Print();
			UnityPlayer.Press(KeyCode.DownArrow);
			UnityPlayer.Press(KeyCode.DownArrow);
			Assert.True(Screen.Shows("Vacation Vexation [yellow]"));
			Assert.Equal(new[] { "MenuMove", "MenuMove" }, TextScreen.Sounds);

			UnityPlayer.Press(KeyCode.Return);
			Assert.Contains("MenuSelect", TextScreen.Sounds);
			// After 50 frames the menu scene is still loaded; by 70 frames the chosen game's scene
			// has replaced it.
			UnityPlayer.RunFrames(50);
			Assert.Equal("MainMenu", UnityPlayer.SceneName);

			UnityPlayer.RunFrames(20);
			Assert.Equal("VacationVexation", UnityPlayer.SceneName);
		}

		[Fact]
		public void ComingBackToTheMenuSkipsTheLogo()
		{
			Screen.StartMenuPastLogo();
			// The second load in the same run finds the intro flag that the first load left set,
			// so the logo is not shown again.
			Application.LoadLevel("MainMenu");
			UnityPlayer.RunFrame();
			UnityPlayer.RunFrame();
			Assert.False(Screen.ShowsImage("BrarafenLogo"));
			Assert.True(Screen.Shows("Quiet, Please!"));
		}
	}
}
