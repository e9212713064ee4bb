using System;
using UnityEngine;
using Xunit;

// Tank spawn
public class SpawnTests
{
	[Fact]
	public void SpawnsTheSelectedTankAfterOneSecondAndGoesAtThree()
	{
		Scene.New();
		PlayerPrefs.SetInt("tank_selected", 2);
		var start = Scene.Make<Start_Pos_CS>("Start_Pos");
		start.players = new[] { Scene.Prefab("Tank_1").transform, Scene.Prefab("Tank_2").transform };
		start.transform.position = new Vector3(4f, 1f, 0f);
		Scene.Seconds(0.9f);
		Assert.Null(Scene.Find("Tank_2(Clone)"));
		Scene.Seconds(0.2f);
		Assert.Equal(new Vector3(4f, 1f, 0f), Scene.Find("Tank_2(Clone)").transform.position);
		Assert.NotNull(Scene.Find("Start_Pos"));
		Scene.Seconds(2f);
		Assert.Null(Scene.Find("Start_Pos"));
		Assert.Equal(1, Scene.Count("Tank_2(Clone)"));
	}

	[Fact]
	public void WithNoTankSavedTheFirstSpawns()
	{
		Scene.New();
		var start = Scene.Make<Start_Pos_CS>("Start_Pos");
		start.players = new[] { Scene.Prefab("Tank_1").transform, Scene.Prefab("Tank_2").transform };
		Scene.Seconds(1.1f);
		Assert.NotNull(Scene.Find("Tank_1(Clone)"));
		Assert.Null(Scene.Find("Tank_2(Clone)"));
	}
}

// Player_3D_3_CS
public class TankDriveTests
{
	static HingeJoint Wheel(string path) { return Tank.Part("Body/" + path).GetComponent<HingeJoint>(); }

	[Fact]
	public void ArrowDrivesTheTankWhileAWheelTouchesGroundAndReleaseStopsIt()
	{
		Scene.New();
		Tank.Build(typeof(Player_3D_3_CS));
		GameObject ground = Scene.Make("Ground", typeof(Collider));
		Scene.Frames(1);
		Physics.Contact(Tank.Part("Body/Wheel_Front/Wheel_Front_Dx").gameObject, ground, Vector3.zero);
		Input.SetKey(KeyCode.LeftArrow, true);
		Scene.Frames(30);
		Assert.True(Tank.Body.velocity.x < -2f);
		Assert.True(Wheel("Wheel_Rear/Wheel_Rear_Sx").useMotor);
		Assert.Equal(1300f, Wheel("Wheel_Front/Wheel_Front_Sx").motor.targetVelocity);
		ParticleSystem smoke = Tank.Body.GetComponent<ParticleSystem>();
		Assert.Equal(2f, smoke.startSize);
		Assert.Equal(0.75f, smoke.startColor.r);
		Assert.True(Tank.Part("Body/ModBody").audio.pitch > 1.9f);

		Input.SetKey(KeyCode.LeftArrow, false);
		Scene.Frames(1);
		Assert.False(Wheel("Wheel_Front/Wheel_Front_Dx").useMotor);
		Assert.Equal(1.1f, Tank.Body.drag);
		Assert.Equal(1f, smoke.startSize);
		Scene.NoErrors();
	}

	[Fact]
	public void NoPushWithoutAWheelOnTheGround()
	{
		Scene.New();
		Tank.Build(typeof(Player_3D_3_CS));
		GameObject ground = Scene.Make("Ground", typeof(Collider));
		GameObject wheel = Tank.Part("Body/Wheel_Rear/Wheel_Rear_Dx").gameObject;
		Scene.Frames(1);
		Physics.Contact(wheel, ground, Vector3.zero);
		Physics.Contact(wheel, ground, Vector3.zero, ContactPhase.Exit);
		Input.SetAxis("Horizontal", 1f);
		Scene.Frames(30);
		Assert.Equal(0f, Tank.Body.velocity.x);
		Assert.True(Wheel("Wheel_Rear/Wheel_Rear_Dx").useMotor);
	}

	[Fact]
	public void KeysAskTheButtonsToFireExceptWhilePaused()
	{
		Scene.New();
		Tank.Build(typeof(Player_3D_3_CS));
		Tank.ReloadButton<Button_Fire_1_2_CS>("Button_Fire_1");
		Tank.ReloadButton<Button_Fire_2_2_CS>("Button_Fire_2");
		Tank.ReloadButton<Button_Gravity_2_CS>("Button_Gravity");
		Scene.Frames(1);
		Tank.Body.velocity = new Vector3(2f, 0f, 0f);
		Time.timeScale = 0.05f;
		Input.SetKey(KeyCode.Space, true);
		Scene.Frames(1);
		Assert.Null(Scene.Find("Bullet_1(Clone)"));
		Time.timeScale = 1f;
		Input.SetKey(KeyCode.Space, false);
		Input.SetKey(KeyCode.Space, true);
		Scene.Frames(1);
		GameObject bullet = Scene.Find("Bullet_1(Clone)");
		Assert.Equal(Tank.Part("Body/ModBody/Cannon_Start").position.y, bullet.transform.position.y, 1);
		Assert.True(bullet.rigidbody.velocity.x > 0.9f);
		Assert.Equal(Tank.Part("Body"), Scene.Find("Shot(Clone)").transform.parent);

		Input.SetKey(KeyCode.LeftControl, true);
		Scene.Frames(1);
		Assert.NotNull(Scene.Find("Bullet_2(Clone)"));
		Input.SetKey(KeyCode.UpArrow, true);
		Scene.Frames(1);
		Assert.True(Tank.Part("Body/ModBody/Gravity_Ring").gameObject.activeSelf);
	}

	[Fact]
	public void MegaBulletsGoFirst()
	{
		Scene.New();
		GameObject player = Tank.Build(typeof(Player_3D_3_CS));
		Scene.Frames(1);
		player.SendMessage("MegaBullet", 1);
		player.SendMessage("Fire_1");
		player.SendMessage("Fire_1");
		Assert.Equal(1, Scene.Count("Mega(Clone)"));
		Assert.Equal(1, Scene.Count("Bullet_1(Clone)"));
	}

	[Fact]
	public void GravityFlipTurnsThePartsTheRingAndTheCamera()
	{
		Scene.New();
		GameObject player = Tank.Build(typeof(Player_3D_3_CS));
		Scene.Frames(1);
		player.SendMessage("Gravity_Reverse");
		Assert.True(Tank.Part("Body/ModBody/Gravity_Ring").gameObject.activeSelf);
		Assert.Equal(9f, Tank.Body.GetComponent<Player_SubObj_CS>().gravity_force);
		Scene.Seconds(3f);
		Assert.True(Tank.Body.velocity.y > 0f);
		Assert.True(Scene.Find("Main Camera").transform.position.y < Tank.Part("Body/ModBody").position.y);
		player.SendMessage("Gravity_Reverse");
		Assert.False(Tank.Part("Body/ModBody/Gravity_Ring").gameObject.activeSelf);
		Assert.Equal(-9f, Tank.Body.GetComponent<Player_SubObj_CS>().gravity_force);
	}

	[Fact]
	public void ShieldBlocksDamageForTenSeconds()
	{
		Scene.New();
		GameObject player = Tank.Build(typeof(Player_3D_3_CS));
		Material paint = Tank.Part("Body/ModBody").renderer.material;
		Scene.Frames(1);
		player.SendMessage("AddShield", 1);
		player.SendMessage("ApplyDamage", 50f);
		Scene.Frames(1);
		Assert.True(Tank.Part("Body/ModBody/TankShield").gameObject.activeSelf);
		Assert.Equal(1f, paint.color.g);
		Assert.False(Tank.Part("Body/Damage_Cloud").gameObject.activeSelf);
		Scene.Seconds(10f);
		Assert.False(Tank.Part("Body/ModBody/TankShield").gameObject.activeSelf);
		player.SendMessage("ApplyDamage", 10f);
		Scene.Frames(1);
		Assert.Equal(0.9f, paint.color.g, 3);
		Assert.True(Tank.Part("Body/Damage_Cloud").gameObject.activeSelf);
	}

	[Fact]
	public void AtNoHealthTheTankExplodesAndAsksForARestart()
	{
		Scene.New();
		GameObject player = Tank.Build(typeof(Player_3D_3_CS));
		Transform audioList = Tank.Part("AudioList");
		Scene.Frames(1);
		player.SendMessage("ApplyDamage", 60f);
		player.SendMessage("AddLife", 1);
		Scene.Frames(1);
		Assert.Equal(1f, Tank.Part("Body/ModBody").renderer.material.color.g);
		player.SendMessage("ApplyExplosion", 100f);
		Scene.Frames(1);
		Assert.False(player);
		Assert.NotNull(Scene.Find("Explosion(Clone)"));
		Assert.Equal(new[] { "ToRestart" }, Scene.Find("General_3D").GetComponent<Probe>().got);
		Assert.True(audioList && audioList.parent == null);
	}

	[Fact]
	public void CoinsZoomTransportAndExit()
	{
		Scene.New();
		GameObject player = Tank.Build(typeof(Player_3D_3_CS));
		Probe exit = Scene.Make<Probe>("Exit_3_3D");
		Camera camera = Scene.Find("Main Camera").GetComponent<Camera>();
		Scene.Frames(1);
		player.SendMessage("AddCoin", 3);
		Input.SetKey(KeyCode.Z, true);
		Scene.Seconds(3f);
		Assert.Equal(138f, camera.fieldOfView, 0);
		player.SendMessage("ZoomIn");
		Scene.Seconds(3f);
		Assert.Equal(60f, camera.fieldOfView, 0);
		player.SendMessage("TransportTo", new Vector3(20f, 5f, 0f));
		Assert.Equal(new Vector3(20f, 5f, 0f), Tank.Part("Body/ModBody").position);
		Scene.Seconds(3f);
		Assert.Equal(20f, camera.transform.position.x, 0);
		player.SendMessage("AllCoinsChallengeOk");
		Assert.Equal(new[] { "AllCoinsOk" }, exit.got);
		player.SendMessage("Exit");
		Scene.Frames(1);
		Assert.False(player);
		Assert.NotNull(Scene.Find("AudioList"));
		Scene.Restart();
		Assert.Equal(3, PlayerPrefs.GetInt("coins"));
	}
}

// Player_3D_CS, Player_3D_2_CS, Player_3D_3_CS_copy
public class TankHeartsTests
{
	public static TheoryData<Type> HeartTanks = new TheoryData<Type> { typeof(Player_3D_CS), typeof(Player_3D_2_CS), typeof(Player_3D_3_CS_copy) };
	public static TheoryData<Type> AllTanks = new TheoryData<Type> { typeof(Player_3D_3_CS), typeof(Player_3D_CS), typeof(Player_3D_2_CS), typeof(Player_3D_3_CS_copy) };

	static Probe Heart(int n) { return Scene.Find("Heart_" + n).GetComponent<Probe>(); }

	[Theory]
	[MemberData(nameof(HeartTanks))]
	public void HeartsComeFromTheSavedTankAndTheLastEmptyOneKills(Type script)
	{
		Scene.New();
		PlayerPrefs.SetInt("tank_selected", 2);
		PlayerPrefs.SetInt("Player_2_hearts", 2);
		PlayerPrefs.SetInt("Player_2_hearts_life", 40);
		GameObject player = Tank.Build(script);
		Scene.Frames(1);
		Assert.Null(Scene.Find("Heart_3"));
		Assert.NotNull(Scene.Find("Heart_2"));
		player.SendMessage("ApplyDamage", 10f);
		Scene.Frames(1);
		Assert.Equal(0.75f, Heart(2).life);
		player.SendMessage("ApplyExplosion", 50f);
		Scene.Frames(2);
		Assert.Equal(new[] { "Death" }, Heart(2).got);
		Assert.Equal(1f, Heart(1).life);
		player.SendMessage("ApplyDamage", 30f);
		player.SendMessage("AddLife", 1);
		Scene.Frames(1);
		Assert.Equal(1f, Heart(1).life);
		player.SendMessage("ApplyDamage", 40f);
		Scene.Frames(2);
		Assert.False(player);
		Assert.Empty(Heart(1).got);
		Assert.Equal(new[] { "ToRestart" }, Scene.Find("General_3D").GetComponent<Probe>().got);
		Assert.NotNull(Scene.Find("Explosion(Clone)"));
		Scene.NoErrors();
	}

	[Theory]
	[MemberData(nameof(AllTanks))]
	public void FireGravityAndShieldAsWritten(Type script)
	{
		Scene.New();
		GameObject player = Tank.Build(script);
		string parts = script == typeof(Player_3D_CS) ? "Body/" : "Body/ModBody/";
		Scene.Frames(1);
		Tank.Body.velocity = new Vector3(4f, 0f, 0f);
		player.SendMessage("Fire_1");
		player.SendMessage("Fire_2");
		Assert.Equal(2f, Scene.Find("Bullet_1(Clone)").rigidbody.velocity.x);
		Assert.Equal(2f, Scene.Find("Bullet_2(Clone)").rigidbody.velocity.x);
		Assert.Equal(2, Scene.Count("Shot(Clone)"));

		player.SendMessage("Gravity_Reverse");
		Assert.True(Tank.Part(parts + "Gravity_Ring").gameObject.activeSelf);
		Assert.Equal(9f, Tank.Body.GetComponent<Player_SubObj_CS>().gravity_force);

		player.SendMessage("AddShield", 1);
		player.SendMessage("ApplyDamage", 500f);
		Scene.Frames(2);
		Assert.True(player);
		Assert.True(Tank.Part(parts + "TankShield").gameObject.activeSelf);
		Scene.NoErrors();
	}

	[Theory]
	[MemberData(nameof(HeartTanks))]
	public void MoveTurnsTheMotorsAndReleaseStopsThem(Type script)
	{
		Scene.New();
		GameObject player = Tank.Build(script);
		Scene.Make("Ground", typeof(Collider));
		Physics.Contact(Tank.Part("Body/Wheel_Front/Wheel_Front_Dx").gameObject, Scene.Find("Ground"), Vector3.zero);
		Scene.Frames(1);
		for (int i = 0; i < 20; i++) { player.SendMessage("MoveBackward"); Scene.Frames(1); }
		HingeJoint hinge = Tank.Part("Body/Wheel_Rear/Wheel_Rear_Dx").GetComponent<HingeJoint>();
		Assert.True(hinge.useMotor);
		Assert.True(hinge.motor.targetVelocity < 0f);
		Assert.Equal(2f, Tank.Body.GetComponent<ParticleSystem>().startSize);
		Scene.Frames(1);
		Assert.False(hinge.useMotor);
		Assert.Equal(1f, Tank.Body.GetComponent<ParticleSystem>().startSize);
		Scene.NoErrors();
	}

	[Fact]
	public void JumpPushesForFourTenthsThenWaitsASecond()
	{
		Scene.New();
		Tank.Build(typeof(Player_3D_CS));
		GameObject button = Scene.Make("Button_Jump", typeof(Button_Jump_CS));
		Scene.Frames(1);
		button.SendMessage("OnPress", true);
		float start = Tank.Body.transform.position.y;
		Scene.Seconds(0.4f);
		float top = Tank.Body.transform.position.y;
		Assert.True(top > start + 0.2f);
		button.SendMessage("OnPress", true);
		Scene.Seconds(0.5f);
		Assert.True(Tank.Body.transform.position.y < top);
		Scene.Seconds(0.6f);
		float low = Tank.Body.transform.position.y;
		button.SendMessage("OnPress", true);
		Scene.Seconds(0.3f);
		Assert.True(Tank.Body.transform.position.y > low);
	}

	[Fact]
	public void ReversedGravityTurnsBackAfterAntiGravTime()
	{
		Scene.New();
		GameObject player = Tank.Build(typeof(Player_3D_CS));
		player.GetComponent<Player_3D_CS>().anti_grav_time = 2f;
		Scene.Frames(1);
		player.SendMessage("Gravity_Reverse");
		Scene.Seconds(1.9f);
		Assert.Equal(9f, Tank.Body.GetComponent<Player_SubObj_CS>().gravity_force);
		Scene.Seconds(0.2f);
		Assert.Equal(-9f, Tank.Body.GetComponent<Player_SubObj_CS>().gravity_force);
		Assert.False(Tank.Part("Body/Gravity_Ring").gameObject.activeSelf);
	}

	[Theory]
	[InlineData(typeof(Player_3D_3_CS))]
	[InlineData(typeof(Player_3D_2_CS))]
	[InlineData(typeof(Player_3D_3_CS_copy))]
	public void JumpOnTheOtherTanksPushesModBodyThenWaits(Type script)
	{
		Scene.New();
		GameObject player = Tank.Build(script);
		Rigidbody modBody = Scene.Make("Player/Body/ModBody", typeof(Rigidbody)).rigidbody;
		Scene.Frames(1);
		player.SendMessage("Jump");
		Scene.Seconds(0.5f);
		float pushed = modBody.velocity.y;
		Assert.True(pushed > 0f);
		player.SendMessage("Jump");
		Scene.Seconds(0.5f);
		Assert.Equal(pushed, modBody.velocity.y);
		Scene.Seconds(0.6f);
		player.SendMessage("Jump");
		Scene.Seconds(0.3f);
		Assert.True(modBody.velocity.y > pushed);
	}

	[Theory]
	[MemberData(nameof(AllTanks))]
	public void RotLeftAndRotRightTurnTheBodyBothWays(Type script)
	{
		Scene.New();
		GameObject player = Tank.Build(script);
		// Player_3D_CS turns Body about z; the others turn ModBody about x.
		Rigidbody turned = script == typeof(Player_3D_CS) ? Tank.Body : Scene.Make("Player/Body/ModBody", typeof(Rigidbody)).rigidbody;
		Scene.Frames(1);
		player.SendMessage("RotLeft");
		Scene.Frames(1);
		Assert.True(turned.angularVelocity.x + turned.angularVelocity.z > 0f);
		player.SendMessage("RotRight");
		player.SendMessage("RotRight");
		Scene.Frames(1);
		Assert.True(turned.angularVelocity.x + turned.angularVelocity.z < 0f);
	}
}

// Plain buttons, reload buttons
public class ButtonTests
{
	[Theory]
	[InlineData(typeof(Button_Fire_1_CS), "Bullet_1(Clone)")]
	[InlineData(typeof(Button_Fire_2_CS), "Bullet_2(Clone)")]
	public void PlainFireButtonFiresOnEveryPressAndEndsTheJumping(Type script, string bullet)
	{
		Scene.New();
		Tank.Build(typeof(Player_3D_3_CS));
		GameObject button = Scene.Make("Button", script, typeof(Button_Jumping), typeof(Animation));
		button.GetComponent<Button_Jumping>().posj_y = 10f;
		button.transform.localPosition = new Vector3(5f, 2f, 0f);
		Scene.Frames(1);
		button.SendMessage("Jumping");
		Scene.Frames(1);
		Assert.Equal(12f, button.transform.localPosition.y);
		Assert.True(button.animation.isPlaying);
		button.SendMessage("OnPress", true);
		button.SendMessage("OnPress", false);
		button.SendMessage("OnPress", true);
		Assert.Equal(2, Scene.Count(bullet));
		Assert.Equal(2f, button.transform.localPosition.y);
		Assert.False(button.animation.isPlaying);
	}

	[Fact]
	public void PlainGravityButtonFlipsGravity()
	{
		Scene.New();
		Tank.Build(typeof(Player_3D_3_CS));
		GameObject button = Scene.Make("Button", typeof(Button_Gravity_CS));
		Scene.Frames(1);
		button.SendMessage("OnPress", true);
		Assert.Equal(9f, Tank.Body.GetComponent<Player_SubObj_CS>().gravity_force);
	}

	[Fact]
	public void ReloadButtonFiresThenRefusesUntilTheReloadEnds()
	{
		Scene.New();
		Tank.Build(typeof(Player_3D_3_CS));
		var button = Tank.ReloadButton<Button_Fire_1_2_CS>("Button_Fire_1");
		Scene.Frames(2);
		Assert.Null(button.transform.FindChild("Label"));
		Transform load = button.transform.FindChild("Background_Load");
		button.SendMessage("OnPress", true);
		Assert.Equal(1, Scene.Count("Bullet_1(Clone)"));
		Assert.False(button.transform.FindChild("Background_On").gameObject.activeSelf);
		Assert.True(button.transform.FindChild("Background_Off").gameObject.activeSelf);
		Assert.True(load.gameObject.activeSelf);
		Assert.False(Scene.Find("EasyTouch").GetComponent<Pinch_CS>().a_touch);
		Scene.Seconds(0.75f);
		Assert.Equal(0.5f, load.localScale.y, 1);
		button.SendMessage("OnPress", true);
		button.SendMessage("Fire");
		Assert.Equal(1, Scene.Count("Bullet_1(Clone)"));
		Scene.Seconds(0.8f);
		Assert.True(button.transform.FindChild("Background_On").gameObject.activeSelf);
		Assert.False(load.gameObject.activeSelf);
		button.SendMessage("Fire");
		Assert.Equal(2, Scene.Count("Bullet_1(Clone)"));
	}

	[Fact]
	public void InactiveButtonIgnoresPressesAndExtFireOnlyReloads()
	{
		Scene.New();
		Tank.Build(typeof(Player_3D_3_CS));
		var button = Tank.ReloadButton<Button_Fire_2_2_CS>("Button_Fire_2");
		Scene.Frames(1);
		button.SendMessage("SetIsActive", false);
		button.SendMessage("OnPress", true);
		Assert.Null(Scene.Find("Bullet_2(Clone)"));
		button.SendMessage("ExtFire");
		Assert.Null(Scene.Find("Bullet_2(Clone)"));
		Assert.True(button.transform.FindChild("Background_Load").gameObject.activeSelf);
		button.SendMessage("SetIsActive", true);
		button.SendMessage("OnPress", true);
		Assert.Null(Scene.Find("Bullet_2(Clone)"));
	}

	[Fact]
	public void GravityReloadButtonFlipsOncePerReload()
	{
		Scene.New();
		Tank.Build(typeof(Player_3D_3_CS));
		var button = Tank.ReloadButton<Button_Gravity_2_CS>("Button_Gravity");
		Scene.Frames(1);
		button.SendMessage("SetReloadTimer", 3f);
		button.SendMessage("OnPress", true);
		button.SendMessage("OnPress", true);
		Assert.Equal(9f, Tank.Body.GetComponent<Player_SubObj_CS>().gravity_force);
		Scene.Seconds(3.1f);
		button.SendMessage("OnPress", true);
		Assert.Equal(-9f, Tank.Body.GetComponent<Player_SubObj_CS>().gravity_force);
	}
}
