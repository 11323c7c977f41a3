/*
 * Drives whole game behaviours end to end, one test per job. Each test opens a fresh Game, whose
 * constructor points PlayerPrefs at a new temporary file and starts the program, and whose using
 * declaration deletes that file at the end. Commands go in through Play. Boards go in through Lay,
 * which clears the balls, lays new ones and waits a second. Results are read back from static game
 * state, PlayerPrefs, scene texts and positions, and the printed lines that Play returns; that
 * static state is shared, so the assembly turns off parallel test runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of shared/JOBS.md, in its order.
public class JobTests {
	[Fact]
	public void StartShowsTheMenuBoardCloudsAndAds() {
		using Game game = new Game();
		// game.started holds everything Program.Start printed, so ad loading and the billing query
		// must already have happened before any command.
		Assert.Contains("ads: SmartBanner banner loaded at the Top", game.started);
		Assert.Contains("ads: interstitial loaded", game.started);
		Assert.Contains("billing: inventory queried for com.priberen.starbleswars.purchasebombs", game.started);
		Assert.Null(GameObject.Find("Loading"));
		Assert.True(Game.Near(Camera.main.transform.position, Menu.menuPos));
		// A new game lays five balls and previews three for the next turn.
		Assert.Equal(5, game.Balls);
		Assert.Equal(3, Game.Next().Length);
		CloudMover[] clouds = Object.FindObjectsOfType<CloudMover>();
		Assert.Equal(15, clouds.Length);
		// The cloud is put near x 15 and must be left of -9 after a second, so it has to be
		// carried across to the far left within that time.
		clouds[0].transform.position = new Vector3(14.99f, -17, 5);
		// The background's texture offset is read before the wait so the test can check that it
		// grows.
		float scrolled = Object.FindObjectsOfType<bgmover>()[0].renderer.material.mainTextureOffset.y;
		game.Play("wait 1");
		Assert.True(clouds[0].transform.position.x < -9);
		Assert.True(Object.FindObjectsOfType<bgmover>()[0].renderer.material.mainTextureOffset.y > scrolled);
	}

	[Fact]
	public void MenuPlayAndEscapeMoveTheCamera() {
		using Game game = new Game();
		game.Play("tap Play");
		Assert.True(Game.Near(Camera.main.transform.position, Menu.playPos));
		game.Play("tap Menu");
		Assert.True(Game.Near(Camera.main.transform.position, Menu.menuPos));
		// Escape from the open shop parks the shop at (100, 100, 100) and leaves the camera on the
		// board; a second Escape goes to the menu, and a third, from the menu, quits.
		game.Play("tap Play", "tap Shop", "key Escape");
		Assert.True(Game.Near(Game.Place("Shop Menu"), new Vector3(100, 100, 100)));
		Assert.True(Game.Near(Camera.main.transform.position, Menu.playPos));
		game.Play("key Escape");
		Assert.True(Game.Near(Camera.main.transform.position, Menu.menuPos));
		Assert.Contains("quit", game.Play("key Escape"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MoveSelectsDeselectsAndTravelsToReachableCells() {
		using Game game = new Game();
		game.Play("tap Play");
		// Ball 0 sits at (0, 0); the colour 1 balls at (7, 6) and (6, 7) wall in the free corner
		// (7, 7), which no path can reach.
		game.Lay("0", "", "", "", "", "", ".......1", "......1.");
		game.Play("cell 0 0");
		Assert.True(Game.Near(MouseControls.spawnedGlow.transform.position, Board.abstractToCoord(0, 0)));
		game.Play("cell 0 0");
		Assert.Null(MouseControls.selectedBall);
		// A move to the walled-in corner fails, so the ball stays at (0, 0).
		game.Play("cell 0 0", "cell 7 7");
		Assert.Equal("alba_1", game.Cell(0, 0));
		// Tapping another ball while one is selected moves the selection glow to that ball.
		game.Play("cell 6 7");
		Assert.True(Game.Near(MouseControls.spawnedGlow.transform.position, Board.abstractToCoord(6, 7)));
		// These taps deselect that ball and reselect the first; (3, 0) is reachable along row 0,
		// so the move plays its sound and empties the start cell.
		game.Play("cell 6 7", "cell 0 0");
		Assert.Contains("sound moveWhite", game.Play("cell 3 0"));
		Assert.Equal("alba_1", game.Cell(3, 0));
		Assert.Equal(".", game.Cell(0, 0));
	}

	[Fact]
	public void TurnDropsThePreviewedBallsAndPicksNewOnes() {
		using Game game = new Game();
		game.Play("tap Play");
		game.Lay("0");
		// Preview names drop their clone suffix so they can be compared with names read off the
		// board.
		string[] previewed = Game.Next().Select(name => name.Replace("(Clone)", "")).OrderBy(n => n).ToArray();
		game.Play("cell 0 0", "cell 1 0");
		// The moved ball plus the three dropped previews makes four.
		Assert.Equal(4, game.Balls);
		// Board cells name balls with underscores where prefab names have spaces; this swaps them
		// and leaves out the moved ball, so only the dropped balls remain.
		string[] dropped = Enumerable.Range(0, 64).Select(i => game.Cell(i % 8, i / 8)).Where(c => c != ".").Select(c => c.Replace('_', ' ')).ToList()
			.Except(new[] { "alba 1" }).ToArray();
		Assert.Subset(previewed.ToHashSet(), dropped.ToHashSet());
		Assert.Equal(3, Game.Next().Length);
	}

	[Fact]
	public void LineOfFiveDisappearsAndAClearedBoardGetsABonus() {
		using Game game = new Game();
		game.Play("tap Play");
		// Four colour 0 balls fill row 0, and a fifth sits at (4, 1); moving it to (4, 0) turns
		// the only five balls on the board into a line.
		game.Lay("0000", "....0");
		game.Play("cell 4 1");
		// The move is tapped and run for just twenty frames, so the floating +50 text is caught
		// while it shows.
		Program.Tap(Board.abstractToCoord(4, 0));
		Program.Frames(20);
		Assert.Contains(Object.FindObjectsOfType<TextMesh>(), text => text.text == "+50");
		game.Play("wait 1");
		// The line scores 50, and emptying the board adds 150, giving 200; afterwards the board
		// holds five balls again, as in a new game.
		Assert.Equal(50 + 150, Score.score);
		Assert.Equal("200", Game.Text("Score Text"));
		Assert.Equal(5, game.Balls);
	}

	[Fact]
	public void SevenInALineBringLightningAndAHammerCharge() {
		using Game game = new Game();
		game.Play("tap Play");
		// Row 0 has three colour 0 balls on each side of a gap, which the ball from (3, 1) fills
		// to make seven; the colour 1 balls in row 2 keep the board from emptying, so no clear
		// bonus is added.
		game.Lay("000.000", "...0", "......11");
		game.Play("cell 3 1", "cell 3 0");
		// Seven in a line score 90, which is 40 more than a line of five.
		Assert.Equal(90, Score.score);
		Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Lightning(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("HammerCharges"));
		Assert.Contains("7 or more", Game.Text("Tip Text"));
	}

	[Fact]
	public void HammerBreaksTheNextBallTapped() {
		using Game game = new Game();
		game.Play("tap Play");
		game.Lay("0.1");
		// With no hammer charges yet, tapping the hammer shows a tip about charges.
		game.Play("tap Ciocan GUI");
		Assert.Contains("charges", Game.Text("Tip Text"));
		// Key A gives ten charges; arming the hammer spends one and starts its particles.
		game.Play("tap Dismiss Tut", "key A", "tap Ciocan GUI");
		Assert.Equal(9, PlayerPrefs.GetInt("HammerCharges"));
		Assert.True(GameObject.Find("Ciocan GUI").GetComponent<ParticleSystem>().isPlaying);
		// The armed hammer breaks only the tapped ball at (2, 0) and then stops its particles.
		Assert.Contains("sound hammSound", game.Play("cell 2 0"));
		Assert.Equal(".", game.Cell(2, 0));
		Assert.Equal("alba_1", game.Cell(0, 0));
		Assert.False(GameObject.Find("Ciocan GUI").GetComponent<ParticleSystem>().isPlaying);
	}

	[Fact]
	public void BombInALineExplodesTheSimpleBallsOfItsColour() {
		using Game game = new Game();
		game.Play("tap Play");
		// Row 0 is colour 0 with a gap at (3, 0); (7, 7) holds another simple colour 0 ball, (6,
		// 6) a colour 1 ball and (7, 6) the multi ball.
		game.Lay("000.0", "", "", "", "", "", "......1M", ".......0");
		game.Play("key A", "tap Bomba GUI");
		Assert.Equal(9, PlayerPrefs.GetInt("BombCharges"));
		// Tapping the gap with the bomb armed completes the line; the simple colour 0 ball at (7,
		// 7) goes too, while the multi ball and the other colour stay; the match sound plays once
		// and the score is 50.
		string said = game.Play("cell 3 0");
		Assert.Contains("sound bombSound", said);
		Assert.Equal(1, said.Split("sound matchGreen").Length - 1);
		Assert.Equal(".", game.Cell(7, 7));
		Assert.Equal("neagra_2", game.Cell(6, 6));
		Assert.Equal("alba_neagra_m1", game.Cell(7, 6));
		Assert.Equal(50, Score.score);
		// Where lines of two colours cross, the bomb shares no colour and just goes with them.
		game.Lay("0000.", "....1", "....1", "....1", "....1", "", "", ".......5");
		// The bomb fills (4, 0), where the row 0 line and the column 4 line meet.
		game.Play("tap Bomba GUI", "cell 4 0");
		Assert.Equal(".", game.Cell(4, 0));
	}

	[Fact]
	public void HourglassSkipsTheNextDropAndAClearedOneGivesACharge() {
		using Game game = new Game();
		game.Play("tap Play");
		// The hourglass ends a colour 0 row at (3, 0); the ball at (4, 1) finishes the line later,
		// and the one at (7, 2) is moved first.
		game.Lay("000C", "....0", ".......1");
		game.Play("key A", "tap Clepsidra GUI");
		Assert.Equal(9, PlayerPrefs.GetInt("HourglassCharges"));
		// With the hourglass armed, this move drops no new balls, so the count stays at six.
		game.Play("cell 7 2", "cell 7 3");
		Assert.Equal(6, game.Balls);
		// A line through the hourglass ball removes it and returns the spent charge, bringing the
		// count back to ten.
		game.Play("cell 4 1", "cell 4 0");
		Assert.Equal(10, PlayerPrefs.GetInt("HourglassCharges"));
		Assert.Equal(".", game.Cell(3, 0));
	}

	[Fact]
	public void VentilatorBlowsItsNeighboursToTheEdges() {
		using Game game = new Game();
		game.Play("tap Play");
		// The ball from (4, 4) completes a colour 0 row ending in the ventilator at (3, 3); the
		// colour 1 balls above and below it are expected at the top and bottom of column 3.
		game.Lay("", "", "...1", "000V", "...10");
		game.Play("cell 4 4", "cell 4 3");
		Assert.Equal("neagra_2", game.Cell(3, 0));
		Assert.Equal("neagra_2", game.Cell(3, 7));
		Assert.Equal(".", game.Cell(3, 3));
	}

	[Fact]
	public void ChargeTextsFollowThePrefs() {
		using Game game = new Game();
		// Key A sets all three charges to ten, key R clears them, and the menu's powerups button
		// restores the hourglass charges.
		game.Play("key A", "tap Play");
		Assert.Equal("10", Game.Text("Bomb Text"));
		Assert.Equal("10", Game.Text("Hammer Text"));
		Assert.Equal("10", Game.Text("Clepsidra Text"));
		game.Play("key R");
		Assert.Equal("0", Game.Text("Bomb Text"));
		game.Play("tap Menu", "tap Add Powerups");
		Assert.Equal("10", Game.Text("Clepsidra Text"));
	}

	[Fact]
	public void FullBoardEndsTheGameAndRestartStartsAnew() {
		using Game game = new Game();
		game.Play("tap Play");
		// Full(63) fills every cell but the last, so the game goes on; Full(64) fills the board
		// and ends the game.
		game.Lay(Game.Full(63));
		Assert.False(Board.inGO);
		string said = game.Lay(Game.Full(64));
		Assert.True(Board.inGO);
		Assert.Contains("ads: interstitial loaded", said);
		// The game over panel comes to the front at z -11, and the first game over shows the
		// rating prompt where the restart button stands.
		Assert.True(Game.Near(Game.Place("Game Over Menu"), new Vector3(Menu.playPos.x, Menu.playPos.y, -11)));
		Assert.Equal("Game Over! \nScore: 0 \nHighscore: 0", Game.Text("Game Over Text"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameCount"));
		Assert.True(Game.Near(Game.Place("App Rate"), Game.restartPlace));
		// A tap on the shadow leaves the game over panel up; declining to rate brings the restart
		// button into that place.
		game.Play("tap Camera Shadow", "tap No Rate");
		Assert.True(Board.inGO);
		Assert.True(Game.Near(Game.Place("Restart"), Game.restartPlace));
		// The difficulty tip is expected after a restart with timesStarted at 3.
		PlayerPrefs.SetInt("timesStarted", 3);
		game.Play("tap Restart");
		Assert.False(Board.inGO);
		Assert.Equal(5, game.Balls);
		Assert.Equal(0, Score.score);
		Assert.Contains("change the\ndifficulty", Game.Text("Tip Text"));
	}

	[Fact]
	public void RatingOpensTheStoreAndIsAskedUntilRated() {
		using Game game = new Game();
		game.Play("tap Play");
		game.Lay(Game.Full(64));
		// Agreeing to rate opens the store page, stores AlreadyRated and brings the restart
		// button; the second game over shows the interstitial and no longer asks for a rating.
		Assert.Contains("browser opens http://appstore.com/exampledeveloper", game.Play("tap Yes Rate"));
		Assert.Equal(1, PlayerPrefs.GetInt("AlreadyRated"));
		Assert.True(Game.Near(Game.Place("Restart"), Game.restartPlace));
		game.Play("tap Restart");
		Assert.Contains("ads: interstitial shown", game.Lay(Game.Full(64)));
		Assert.True(Game.Near(Game.Place("Restart"), Game.restartPlace));
		Assert.False(Game.Near(Game.Place("App Rate"), Game.restartPlace));
	}

	[Fact]
	public void DifficultyIsKeptAndAChangeRestarts() {
		using Game game = new Game();
		// Choosing Medium stores 5 and restarts once; tapping Hard twice raises the colours to six
		// but adds only one restart.
		game.Play("tap Play", "tap Difficulty", "tap Medium");
		Assert.Equal(5, PlayerPrefs.GetInt("Difficulty"));
		Assert.Equal(5, Spawner.ballColors);
		Assert.True(Game.Near(Game.Place("difficultyGlow"), Game.Place("Medium")));
		Assert.Equal(1, PlayerPrefs.GetInt("timesStarted"));
		game.Play("tap Hard", "tap Hard");
		Assert.Equal(6, Spawner.ballColors);
		Assert.Equal(2, PlayerPrefs.GetInt("timesStarted"));
		// The next launch starts from the script's default and spawns its first balls in six colours.
		PlayerPrefs.Save();
		Spawner.ballColors = 4;
		Program.Start(1);
		// Neither name is among the four colours of the default difficulty, so finding one shows
		// that more colours are used.
		Assert.Contains(Enumerable.Range(0, 64).Select(i => game.Cell(i % 8, i / 8)), cell => cell.StartsWith("ablastra") || cell.StartsWith("verde"));
	}

	[Fact]
	public void OverlaysOpenBehindTheShadowAndATapOnItClosesThem() {
		using Game game = new Game();
		// The tutorial opens at z -11 with the shadow just behind it at -10, so the shadow catches
		// the next board tap.
		game.Play("tap Play", "tap Tutorial");
		Assert.True(Game.Near(Game.Place("Tutorial Menu"), new Vector3(Menu.playPos.x, Menu.playPos.y, -11)));
		Assert.Equal(-10, Game.Place("Camera Shadow").z);
		// That tap closes the tutorial and parks it away instead of selecting a ball.
		game.Play("cell 0 0");
		Assert.Null(MouseControls.selectedBall);
		Assert.True(Game.Near(Game.Place("Tutorial Menu"), new Vector3(100, 100, 100)));
		Assert.Equal(100, Game.Place("Camera Shadow").z);
	}

	[Fact]
	public void SettingsFoldOutAndSoundsToggle() {
		using Game game = new Game();
		game.Play("tap Play", "tap Settings");
		// Settings unfolds the panel to a height of 37.5 and turns the cogwheel half a turn; a tap
		// elsewhere folds it back.
		Assert.True(Mathf.Abs(GameObject.Find("Square Shadow").transform.localScale.y - 37.5f) < 0.01f);
		Assert.True(Mathf.Abs(GameObject.Find("Cogwheel").transform.rotation.eulerAngles.z - 180) < 0.5f);
		game.Play("tap Score Text");
		Assert.True(GameObject.Find("Square Shadow").transform.localScale.y < 0.01f);
		// Muting effects swaps the icon sprite and stops the shop tap from printing any sound
		// line.
		game.Play("tap SFX");
		Assert.Equal("SFX muteSprite", GameObject.Find("SFX Icon").GetComponent<SpriteRenderer>().sprite.name);
		Assert.DoesNotContain("sound", game.Play("tap Shop"));
		game.Play("tap Camera Shadow", "tap Music");
		Assert.True(Camera.main.GetComponent<AudioSource>().mute);
		game.Play("tap Music");
		Assert.False(Camera.main.GetComponent<AudioSource>().mute);
	}

	[Fact]
	public void TipsShowOnceAndCloseAfterASecond() {
		using Game game = new Game();
		game.Play("key A", "tap Play");
		// Running only ten frames catches the tip while its close button is still disabled;
		// dismissing it works after the one-second wait.
		Program.Tap(Game.Place("Clepsidra GUI"));
		Program.Frames(10);
		Assert.Contains("hourglass freezes", Game.Text("Tip Text"));
		Assert.False(GameObject.Find("Dismiss Tut").GetComponent<CircleCollider2D>().enabled);
		game.Play("wait 1", "tap Dismiss Tut");
		Assert.True(Game.Place("Tutorial Popup").y > 9);
		// The same power tapped again shows no tip, because each tip shows once.
		game.Play("tap Clepsidra GUI");
		Assert.True(Game.Place("Tutorial Popup").y > 9);
		game.Play("tap Tutorial");
		string shown = Game.Text("Tut Menu Text");
		game.Play("tap Next Tut Button");
		Assert.NotEqual(shown, Game.Text("Tut Menu Text"));
	}

	[Fact]
	public void ShopAsksTheBillingServiceAndNothingIsGiven() {
		using Game game = new Game();
		game.Play("tap Play", "tap Shop");
		// Each product name ends in the item lowercased plus s, so Bomb gives bombs; All stays all
		// and Hourglass becomes hourglasses.
		foreach (string item in new[] { "Bomb", "Hammer", "Hourglass", "All" }) {
			string said = game.Play("tap Buy " + item);
			Assert.Contains("activity indicator spins", said);
			Assert.Contains("billing: the purchase of com.priberen.starbleswars.purchase" + (item == "Hourglass" ? "hourglasses" : item.ToLower() + (item == "All" ? "" : "s")) + " was not paid", said);
		}
		// No purchase is paid, so no bomb charges are given.
		Assert.Equal("0", Game.Text("Bomb Text"));
	}

	[Fact]
	public void SocialButtonsSignInAndShowTheirScreens() {
		using Game game = new Game();
		string said = game.Play("tap Achievements", "tap Leaderboards");
		// Carriage returns are dropped so the match holds for either line ending.
		Assert.Contains("signed in as the local user\nshows the achievements", said.Replace("\r", ""));
		Assert.Contains("shows the leaderboards", said);
	}

	[Fact]
	public void LinksOpenTheirAddresses() {
		using Game game = new Game();
		string said = game.Play("tap Facebook", "tap Twitter", "tap G+", "tap RATE");
		Assert.Contains("browser opens https://www.facebook.com/ExampleStudio", said);
		Assert.Contains("browser opens https://twitter.com/ExampleStudio", said);
		Assert.Contains("browser opens https://plus.google.com/", said);
		Assert.Contains("browser opens https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER", said);
	}

	[Fact]
	public void FullScreenAdShowsOnEvenGameCountsElseLoadsOne() {
		using Game game = new Game();
		// At GameCount 0, which is even, the ad loaded at start is shown; the second tap finds
		// none ready, and at the odd count 1 a new ad is loaded instead.
		Assert.Contains("ads: interstitial shown", game.Play("tap Start Full Screen Ad"));
		Assert.Contains("ads: no interstitial is ready", game.Play("tap Start Full Screen Ad"));
		PlayerPrefs.SetInt("GameCount", 1);
		Assert.Contains("ads: interstitial loaded", game.Play("tap Start Full Screen Ad"));
	}
}
