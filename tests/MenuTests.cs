/*
 * Drives the menu, splash, promotion, music and demo scripts through the stub engine and checks
 * what they leave behind: log lines (LoadLevel, OpenURL, GA events, FetchOBB), PlayerPrefs values,
 * label texts, scales and active flags. Each test starts from Scene.New, builds objects by
 * slash-separated path, and runs frames before the first Click so that each script's Start has
 * already run. Many tests call Scene.Restart before reading PlayerPrefs, because PlayerPrefs
 * rereads its file once its cache has been dropped. So the assertions after Restart see only what
 * the scripts saved.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Splash
public class SplashTests
{
	/// <summary>
	/// Writes an empty main.7.obb into the expansion folder under persistentDataPath. That name
	/// matches the main.*.obb pattern that GooglePlayDownloader.GetMainOBBPath searches for.
	/// </summary>
	static void PutExpansionFile()
	{
		string folder = GooglePlayDownloader.GetExpansionFilePath();
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, "main.7.obb"), new byte[0]);
	}

	[Fact]
	public void WithTheExpansionFileHomeLoadsAfterOneAndAHalfSeconds()
	{
		Scene.New();
		PutExpansionFile();
		Scene.Make("Splash", typeof(Start_CS));
		Scene.Frames(85);
		// The count is over every line starting with LoadLevel, so loading any other scene early
		// would also fail this check.
		Assert.Equal(0, Scene.LoggedStart("LoadLevel"));
		Scene.Frames(10);
		Assert.Equal(1, Scene.Logged("LoadLevel Home"));
		// With the expansion file already present, the splash must never ask for the download.
		Assert.Equal(0, Scene.Logged("FetchOBB"));
	}

	[Fact]
	public void WithoutTheFileTheDownloadStartsAndHomeFollowsItsArrival()
	{
		Scene.New();
		Scene.Make("Splash", typeof(Start_CS));
		Scene.Frames(1);
		// The stub FetchOBB writes main.1.obb at once, so the file lookup below succeeds straight
		// after the first frame.
		Assert.Equal(1, Scene.Logged("FetchOBB"));
		Assert.NotNull(GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath()));
		Scene.Seconds(1.6f);
		// The count stays at one across the 1.6 seconds, so the fetch is not repeated once the
		// file exists.
		Assert.Equal(1, Scene.Logged("FetchOBB"));
		Assert.Equal(1, Scene.Logged("LoadLevel Home"));
		Scene.NoErrors();
	}

	[Fact]
	public void HomeStillLoadsWhenTheCounterRanOutBeforeTheFileWasFound()
	{
		Scene.New();
		PutExpansionFile();
		Scene.Make("Splash", typeof(Start_CS));
		// A single frame of 2 seconds sets Time.deltaTime to 2. Any countdown in the splash
		// therefore overshoots zero in one step instead of passing through it.
		Engine.Frame(2f);
		Scene.Frames(2);
		Assert.Equal(1, Scene.Logged("LoadLevel Home"));
	}
}

// Navigation buttons
public class NavigationTests
{
	[Theory]
	[InlineData(typeof(Button_Home_CS), "Home")]
	[InlineData(typeof(ChangeTank_Button_LevelsView_CS), "Tanks_View")]
	[InlineData(typeof(TankMenu_Back_Button_CS), "Levels_1_The_Cave")]
	public void TapSavesTheTargetAndOpensTheLoadingScene(Type button, string target)
	{
		Scene.New();
		GameObject go = Scene.Make("Button", button);
		Scene.Frames(1);
		Scene.Click(go);
		// Engine.LoadLevel writes this line when asked, but the scene change itself waits until
		// the end of the frame. The newest log entry therefore tells which scene the click asked
		// for.
		Assert.Equal("LoadLevel Load_Scene", Engine.log[Engine.log.Count - 1]);
		Scene.Restart();
		// loading_scene holds the scene that the loading scene is to open next.
		Assert.Equal(target, PlayerPrefs.GetString("loading_scene"));
	}

	[Fact]
	public void TankButtonPassesOnTheSelectedLevelAndItsTank()
	{
		Scene.New();
		PlayerPrefs.SetString("level_selected", "Level_2_3");
		var button = Scene.Make<TankMenu_Tank_Button_CS>("Tank_Button");
		// The button's own tank number is what gets saved as tank_selected, alongside the level
		// already stored in level_selected.
		button.tank = 2;
		Scene.Frames(1);
		Scene.Click(button.gameObject);
		Assert.Equal(1, Scene.Logged("LoadLevel Load_Scene"));
		Scene.Restart();
		Assert.Equal("Level_2_3", PlayerPrefs.GetString("loading_scene"));
		Assert.Equal(2, PlayerPrefs.GetInt("tank_selected"));
	}
}

// Tank cards, coins label, free coins
public class TankMenuTests
{
	static TankMenu_Tank_CS Card(string name, int number, int price, bool locked)
	{
		var card = Scene.Make<TankMenu_Tank_CS>("Tanks/" + name);
		// Each card has a Model child with Rotate_CS, whose rotate flag shows selection, and a
		// Label child for the price text. A locked card also gets a Label_Unlock child.
		Scene.Make("Tanks/" + name + "/Model", typeof(Rotate_CS));
		Scene.Make("Tanks/" + name + "/Label", typeof(UILabel));
		if (locked) Scene.Make("Tanks/" + name + "/Label_Unlock");
		card.tankNum = number;
		card.price = price;
		card.locked = locked;
		// Every card is given the shared Tanks parent, through which a selected card can reach and
		// deselect its siblings.
		card.tanks = Scene.Find("Tanks").transform;
		return card;
	}

	static UILabel Stars(int coins)
	{
		// The coins are set before TanksViewCoins_CS is made, so its Start shows this value on the
		// Stars/Label child.
		PlayerPrefs.SetInt("coins", coins);
		Scene.Make("Stars", typeof(TanksViewCoins_CS));
		return Scene.Make<UILabel>("Stars/Label");
	}

	static bool Turning(TankMenu_Tank_CS card) { return card.GetComponentInChildren<Rotate_CS>().rotate; }

	[Fact]
	public void FirstTapSelectsTheCardAndDeselectsTheOthers()
	{
		Scene.New();
		var first = Card("Tank_1", 1, 0, false);
		var second = Card("Tank_2", 2, 0, false);
		Scene.Frames(1);
		Scene.Click(first.gameObject);
		Scene.Seconds(0.5f);
		Assert.True(Turning(first));
		// After half a second the first card's tween has reached the selected scale of 1.1.
		Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), first.transform.localScale);
		Scene.Click(second.gameObject);
		Scene.Seconds(0.5f);
		Assert.True(Turning(second));
		Assert.False(Turning(first));
		// Deselection returns the scale to one, and selecting cards never loads a scene on its
		// own.
		Assert.Equal(Vector3.one, first.transform.localScale);
		Assert.Equal(0, Scene.LoggedStart("LoadLevel"));
	}

	[Fact]
	public void SecondTapOnAnUnlockedCardStartsTheCaveWithTanksAboveTwoSavedAsTwo()
	{
		Scene.New();
		var card = Card("Tank_3", 3, 0, false);
		Scene.Frames(1);
		Scene.Click(card.gameObject);
		// Two taps on one unlocked card: the first selects it and the second starts the game.
		Scene.Click(card.gameObject);
		Assert.Equal(1, Scene.Logged("LoadLevel Load_Scene"));
		Scene.Restart();
		// Tank 3 is stored as 2, as the test name states, while the level is fixed to the cave.
		Assert.Equal(2, PlayerPrefs.GetInt("tank_selected"));
		Assert.Equal("Levels_1_The_Cave", PlayerPrefs.GetString("loading_scene"));
	}

	[Fact]
	public void LockedCardShowsItsPriceAndBuysWithEnoughCoins()
	{
		Scene.New();
		UILabel stars = Stars(150);
		var card = Card("Tank_2", 2, 100, true);
		Scene.Frames(1);
		// The price label uses a line break between the words and the price.
		Assert.Equal("UNLOCK FOR\n100", card.GetComponentInChildren<UILabel>().text);
		Assert.Equal("150", stars.text);
		Scene.Click(card.gameObject);
		Scene.Click(card.gameObject);
		// The extra frame lets the frame end carry out pending destroys. Engine removes destroyed
		// children only in Flush, so FindChild would still see Label_Unlock before it.
		Scene.Frames(1);
		// 150 coins minus the price of 100 leaves 50.
		Assert.Equal("50", stars.text);
		Assert.Null(card.transform.FindChild("Label_Unlock"));
		// The buying tap does not start the level. Only the tap after it loads the scene.
		Assert.Equal(0, Scene.LoggedStart("LoadLevel"));
		Scene.Click(card.gameObject);
		Assert.Equal(1, Scene.Logged("LoadLevel Load_Scene"));
		Scene.Restart();
		Assert.Equal(50, PlayerPrefs.GetInt("coins"));
		// A value of 1 under tank_N_locked marks tank N as bought. The next test relies on that
		// key.
		Assert.Equal(1, PlayerPrefs.GetInt("tank_2_locked"));
	}

	[Fact]
	public void LockedCardWithTooFewCoinsStaysLockedAndKeepsTheCoins()
	{
		Scene.New();
		UILabel stars = Stars(99);
		var card = Card("Tank_2", 2, 100, true);
		Scene.Frames(1);
		Scene.Click(card.gameObject);
		Scene.Click(card.gameObject);
		// Three taps with 99 coins against a price of 100. None of them may buy the tank or start
		// the level.
		Scene.Click(card.gameObject);
		Scene.Frames(1);
		Assert.Equal(99, PlayerPrefs.GetInt("coins"));
		Assert.Equal(0, PlayerPrefs.GetInt("tank_2_locked"));
		Assert.Equal("99", stars.text);
		Assert.NotNull(card.transform.FindChild("Label_Unlock"));
		Assert.Equal(0, Scene.LoggedStart("LoadLevel"));
	}

	[Fact]
	public void BoughtTankStartsUnlockedOnTheNextVisit()
	{
		Scene.New();
		PlayerPrefs.SetInt("tank_2_locked", 1);
		var card = Card("Tank_2", 2, 100, true);
		Scene.Frames(1);
		Assert.Null(card.transform.FindChild("Label_Unlock"));
		Assert.Equal("", card.GetComponentInChildren<UILabel>().text);
		Scene.Click(card.gameObject);
		Scene.Click(card.gameObject);
		Assert.Equal(1, Scene.Logged("LoadLevel Load_Scene"));
	}

	[Fact]
	public void CoinsLabelShowsTheSavedCoinsAtStartAndOnUpdate()
	{
		Scene.New();
		UILabel stars = Stars(120);
		Scene.Frames(1);
		Assert.Equal("120", stars.text);
		PlayerPrefs.SetInt("coins", 170);
		// UpdateCoins rereads the coins from PlayerPrefs, so a changed value shows without a new
		// Start.
		Scene.Find("Stars").SendMessage("UpdateCoins");
		Assert.Equal("170", stars.text);
	}

	[Fact]
	public void FreeCoinsAreGrantedOnce()
	{
		Scene.New();
		UILabel stars = Stars(5);
		GameObject store = Scene.Make("Store");
		store.SetActive(false);
		var button = Scene.Make<TanksView_BuyCoins_CS>("BuyCoins");
		button.storeComingSoon = store.transform;
		button.freeCoins = 30;
		Scene.Frames(1);
		Scene.Click(button.gameObject);
		// 5 saved coins plus 30 free coins gives 35. The button then shows the store panel and
		// hides itself.
		Assert.Equal("35", stars.text);
		Assert.True(store.activeSelf);
		Assert.False(button.gameObject.activeSelf);
		// The GA stub formats the value with at most three decimals, so the event is matched as
		// exact text.
		Assert.Equal(1, Scene.Logged("GA TanksView - Buy Button Click 0.017"));

		Scene.Restart();
		// The new Stars object is seeded from the saved coins. Any doubled grant would then show
		// above 35.
		stars = Stars(PlayerPrefs.GetInt("coins"));
		button = Scene.Make<TanksView_BuyCoins_CS>("BuyCoins");
		button.storeComingSoon = Scene.Make("Store").transform;
		Scene.Frames(1);
		Scene.Click(button.gameObject);
		Assert.Equal(35, PlayerPrefs.GetInt("coins"));
		// On the second visit the button stays visible and the click adds nothing.
		Assert.True(button.gameObject.activeSelf);
	}
}

// Cross-promotion, social, analytics
public class PromotionTests
{
	/// <summary>
	/// This is the exact OpenURL line for the store page that both escape buttons open.
	/// </summary>
	const string Store = "OpenURL https://play.google.com/store/apps/details?id=com.nortarenmeldevo.planetzoomescape";

	[Fact]
	public void EscapeButtonWorksOnceThenRemovesItselfAtStart()
	{
		Scene.New();
		GameObject button = Scene.Make("Escape", typeof(PlanetZoomEscapeCS));
		Scene.Frames(1);
		Scene.Click(button);
		Assert.Equal(1, Scene.LoggedStart("GA Home - Escape Home Button Click "));
		Assert.Equal(1, Scene.Logged(Store));
		Assert.False(button.activeSelf);

		Scene.Restart();
		button = Scene.Make("Escape", typeof(PlanetZoomEscapeCS));
		Scene.Frames(1);
		// In Unity a destroyed object converts to false, so this checks that the button removed
		// itself during Start of the second visit.
		Assert.False(button);
	}

	[Fact]
	public void TanksMenuEscapeButtonAlsoGivesFiftyCoinsOnce()
	{
		Scene.New();
		PlayerPrefs.SetInt("coins", 20);
		Scene.Make("Stars", typeof(TanksViewCoins_CS));
		UILabel stars = Scene.Make<UILabel>("Stars/Label");
		GameObject button = Scene.Make("Escape", typeof(PlanetZoomEscapeCS_2));
		Scene.Frames(1);
		Scene.Click(button);
		// 20 saved coins plus the 50 granted by this variant gives 70.
		Assert.Equal("70", stars.text);
		Assert.Equal(1, Scene.Logged(Store));
		Assert.False(button.activeSelf);

		Scene.Restart();
		Assert.Equal(70, PlayerPrefs.GetInt("coins"));
		button = Scene.Make("Escape", typeof(PlanetZoomEscapeCS_2));
		Scene.Frames(1);
		Assert.False(button);
	}

	[Theory]
	[InlineData(typeof(Facebook_CS), "GA Home - Facebook Button Click", "OpenURL https://it-it.facebook.com/lookygames")]
	[InlineData(typeof(Twitter_CS), "GA Home - Twitter Button Click", "OpenURL https://twitter.com/wellalin_games")]
	public void SocialButtonLogsItsEventAndOpensThePage(Type script, string analytics, string page)
	{
		Scene.New();
		GameObject button = Scene.Make("Social", script);
		Scene.Frames(1);
		Scene.Click(button);
		// The whole log must equal these two lines, in this order: the analytics event, then the
		// page.
		Assert.Equal(new[] { analytics + " 0.017", page }, Engine.log);
	}

	[Fact]
	public void HomeSendsItsEventAtStart()
	{
		Scene.New();
		Scene.Make("Analytics", typeof(Analytics_Home));
		Scene.Frames(3);
		// Three frames still give a single event, so the event goes only once, at Start.
		Assert.Equal(new[] { "GA Home 0.017" }, Engine.log);
	}

	[Fact]
	public void TesterEventGoesAtStartAndEveryThreeSeconds()
	{
		Scene.New();
		Scene.Make("Analytics", typeof(Analytics_Test_1));
		Scene.Seconds(6.1f);
		// Over 6.1 seconds the event fires at start, at 3 seconds and at 6 seconds, which is three
		// times.
		Assert.Equal(3, Scene.LoggedStart("GA Tester 2 "));
		Assert.Equal(2, Scene.Logged("Sending"));
	}
}

// Intro comic
public class StripTests
{
	static Strip_CS Strips()
	{
		var strip = Scene.Make<Strip_CS>("Home/Strips");
		strip.title = Scene.Make("Home/Title").transform;
		strip.menu = Scene.Make("Home/Menu").transform;
		strip.robot = Scene.Make("Home/Robot").transform;
		strip.strip_1 = Scene.Make("Home/Strips/Strip_1").transform;
		strip.strip_2 = Scene.Make("Home/Strips/Strip_2").transform;
		strip.strip_3 = Scene.Make("Home/Strips/Strip_3").transform;
		strip.play_button = Scene.Make("Home/Strips/Play", typeof(Strips_PlayButton_CS)).transform;
		// Strip_1 starts off to the side. A later check asserts it stays near x of -300.
		strip.strip_1.localPosition = new Vector3(-300, 200, 0);
		Scene.Frames(1);
		// StartStrips is sent after one frame, so Start has already run on the strip scripts.
		strip.SendMessage("StartStrips");
		return strip;
	}

	static void AssertStartsLevelOne()
	{
		Assert.Equal(1, Scene.Logged("LoadLevel Load_Scene"));
		Scene.Restart();
		Assert.Equal(1, PlayerPrefs.GetInt("strips_played"));
		Assert.Equal(1, PlayerPrefs.GetInt("tank_selected"));
		Assert.Equal("Level_1_1", PlayerPrefs.GetString("loading_scene"));
		Assert.Equal("Level_1_1", PlayerPrefs.GetString("level_selected"));
	}

	[Fact]
	public void StripsZoomInTurnThenThePlayButtonStartsLevelOne()
	{
		Scene.New();
		Strip_CS strip = Strips();
		Scene.Seconds(0.9f);
		Assert.Equal(0f, strip.strip_1.localScale.x);
		Scene.Seconds(1.5f);
		// By this time the title, menu and robot have moved out past these bounds.
		Assert.True(strip.title.localPosition.y > 590f && strip.menu.localPosition.x < -1090f && strip.robot.localPosition.x > 690f);
		Assert.True(strip.strip_1.localScale.x > 0.4f);
		Assert.Equal(0f, strip.strip_2.localScale.x);
		Scene.Seconds(5.0f);
		Assert.True(strip.strip_2.localScale.x > 0.4f);
		Assert.True(strip.strip_1.localPosition.x < -290f);
		Assert.Equal(0f, strip.strip_3.localScale.x);
		Scene.Seconds(0.2f);
		Assert.True(strip.strip_3.localScale.x > 0f);
		Scene.Seconds(3.3f);
		// The play button stays hidden until a little after the third strip appears.
		Assert.False(strip.play_button.gameObject.activeSelf);
		Scene.Seconds(0.2f);
		Assert.True(strip.play_button.gameObject.activeSelf);
		Scene.Seconds(1f);
		Scene.Click(strip.play_button.gameObject);
		AssertStartsLevelOne();
	}

	[Fact]
	public void WithoutATapTheStripsAutoExitAtEighteenSeconds()
	{
		Scene.New();
		Strips();
		// Just before 18 seconds nothing has loaded. Just after, the same level-one start happens
		// as with a tap.
		Scene.Seconds(17.9f);
		Assert.Equal(0, Scene.LoggedStart("LoadLevel"));
		Scene.Seconds(0.2f);
		AssertStartsLevelOne();
	}
}

// Music
public class MusicTests
{
	static void Load(string level)
	{
		// Application.LoadLevel only marks the scene change. Flush carries it out at once and
		// destroys every root object that is neither a prefab nor kept.
		Application.LoadLevel(level);
		Engine.Flush();
	}

	[Fact]
	public void OnePersistentPlayerPlaysFromHomeAcrossLoadsUntilStopped()
	{
		Scene.New();
		var music = Scene.Make<AudioSource>("Music");
		music.gameObject.AddComponent<SoundsPers_CS>();
		Scene.Make("HomeMusic", typeof(SoundsPers_Home));
		Scene.Frames(1);
		Assert.True(music.isPlaying);
		Load("Levels");
		// A second player appears in the new scene. The checks below show that only the first one
		// stays.
		new GameObject("Music").AddComponent<SoundsPers_CS>();
		Scene.Frames(1);
		Assert.Equal(1, Scene.Count("Music"));
		Assert.True(music && music.isPlaying);
		// HomeMusic was not kept, so the scene change removed it.
		Assert.Null(Scene.Find("HomeMusic"));
		SoundsPers_CS.Instance.Stop();
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void SoundsLiveOnOnceInHomeAndLevelsAndGoElsewhere()
	{
		Scene.New();
		Load("Home");
		GameObject sounds = Scene.Make("Sounds", typeof(Sounds_CS));
		Load("Levels");
		new GameObject("Sounds").AddComponent<Sounds_CS>();
		Scene.Frames(1);
		Assert.True(sounds);
		Assert.Equal(1, Scene.Count("Sounds"));

		Scene.New();
		// Here the scene is Level_1_1, where a Sounds object does not survive its first frame.
		Load("Level_1_1");
		Scene.Make("Sounds", typeof(Sounds_CS));
		Scene.Frames(1);
		Assert.Equal(0, Scene.Count("Sounds"));
	}
}

// Scene switch GUI, audio demo
public class DemoTests
{
	[Fact]
	public void GenericGuiDrawsItsLabelAndButtonAndTheButtonLoadsNextScene()
	{
		Scene.New();
		Scene.Make<XamplesGenericGUI>("GUI").nextScene = 2;
		Scene.Frames(1);
		// GUI.Drawn lists what the last OnGUI pass drew, one entry per control, in call order.
		Assert.Equal(new[] { "Label This scene is cool", "Button Next Scene" }, GUI.Drawn);
		Assert.Equal(0, Scene.LoggedStart("LoadLevel"));
		// A pressed button counts only from the next frame's BeginFrame, and GUI.Button reports it
		// true once.
		GUI.Press("Next Scene");
		Scene.Frames(1);
		Assert.Equal(1, Scene.Logged("LoadLevel 2"));
		// LoadLevel with an index logs the index as the name and stores it in loadedLevel.
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void AudioDemoPlayerMovesFiresAndHidesOnAnEnemyClone()
	{
		Scene.New();
		var player = Scene.Make<MA_PlayerControl>("Player");
		player.ProjectilePrefab = Scene.Prefab("Projectile");
		// The enemy made with Scene.Prefab is only a template. Its clones are what hide the
		// player.
		GameObject enemy = Scene.Prefab("Enemy", typeof(Collider));
		Scene.Make("UI", typeof(MA_TestUI));
		Input.SetAxis("Horizontal", 1f);
		Scene.Seconds(1f);
		// A full Horizontal axis for one second moves the player 10 units, checked to two
		// decimals.
		Assert.Equal(10f, player.transform.position.x, 2);
		Input.SetAxis("Horizontal", 0f);
		Input.PressMouse();
		Scene.Frames(1);
		GameObject shot = Scene.Find("Projectile(Clone)");
		// The clone appears one unit above the player's x of 10.
		Assert.Equal(new Vector3(10f, 1f, 0f), shot.transform.position);
		Assert.StartsWith("Label Use left/right arrow keys", GUI.Drawn[0]);

		// Contact sends OnCollisionEnter to both objects. A plain scene object named Enemy leaves
		// the player active.
		Physics.Contact(player.gameObject, Scene.Make("Enemy", typeof(Collider)), Vector3.zero);
		Assert.True(player.gameObject.activeSelf);
		// Only a clone of the Enemy prefab makes the player hide itself.
		Physics.Contact(player.gameObject, (GameObject)UnityEngine.Object.Instantiate(enemy), Vector3.zero);
		Assert.False(player.gameObject.activeSelf);
	}
}
