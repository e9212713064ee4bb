/*
 * xUnit tests that put the game's bullets, explosions, turrets, destructibles, pickups, hazards
 * and level helpers through a scripted scene. Every test starts from Scene.New and builds objects
 * with the World, Tank and Scene helpers. It then feeds them contacts or triggers through
 * Physics.Contact and Physics.Trigger and steps time with Scene.Frames or Scene.Seconds. Finally
 * it checks positions, destroyed objects, clone counts, logged lines and the entries held in each
 * Probe's got list. Assert.False on a Unity object passes once that object has been destroyed,
 * which is how removals are checked.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

static class World
{
	/// <summary>
	/// Builds a Probe target with a Collider, any extra component types given in more, the given
	/// position and a tag; the tests use the tag to bring Player, PlayerShield, Turret and other
	/// roles into play.
	/// </summary>
	public static Probe Thing(string name, Vector3 position, string tag = "Untagged", params Type[] more)
	{
		Probe probe = Scene.Make<Probe>(name);
		probe.gameObject.AddComponent<Collider>();
		foreach (Type t in more) probe.gameObject.AddComponent(t);
		probe.transform.position = position;
		probe.tag = tag;
		return probe;
	}

	/// <summary>A copy of the prefab put in the scene, as the game spawns it.</summary>
	public static GameObject Spawn(GameObject prefab, Vector3 position)
	{
		// The cast is needed because this Instantiate overload returns Object; the copy gets
		// identity rotation.
		return (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
	}

	public static Explosion_CS LastExplosion() { return Scene.Find("Explosion(Clone)").GetComponent<Explosion_CS>(); }
}

// Exploding bullets and Explosion_CS
public class ExplodingBulletTests
{
	[Fact]
	public void PlayerBulletFliesPassesThePlayerAndBurstsOnAHitSparingThePlayer()
	{
		Scene.New();
		GameObject bullet = World.Spawn(Tank.Bullet("Bullet_1", typeof(Bullet_1_3D_CS)), new Vector3(0f, 0f, 3f));
		Probe player = World.Thing("Player", new Vector3(0.5f, 0f, 0f), "Player");
		Probe near = World.Thing("Near", new Vector3(-0.5f, 0.5f, 0f));
		Probe far = World.Thing("Far", new Vector3(3f, 0f, 0f));
		// One frame lets the bullet's start code run; after it the bullet is expected to be moving
		// faster than 1 along +x.
		Scene.Frames(1);
		Assert.True(bullet.rigidbody.velocity.x > 1f);
		// The bullet is put back at (0,0,3) after its flight, so the contacts that follow happen
		// at a known spot.
		bullet.transform.position = new Vector3(0f, 0f, 3f);
		// Two contacts with the Player-tagged body must leave one Hit entry and no explosion: the
		// bullet passes through the player.
		Physics.Contact(bullet, player.gameObject, Vector3.zero);
		Physics.Contact(bullet, player.gameObject, Vector3.zero);
		Assert.Equal(new[] { "Hit Bullet_1(Clone)" }, player.got);
		Assert.Null(Scene.Find("Explosion(Clone)"));

		// The wall sits at (0,0,3), but the contact point passed is zero and the explosion is
		// expected at (0,0,0), so the burst follows the contact point.
		Physics.Contact(bullet, World.Thing("Wall", new Vector3(0f, 0f, 3f)).gameObject, Vector3.zero);
		Scene.Frames(1);
		Assert.False(bullet);
		Assert.Equal(new Vector3(0f, 0f, 0f), Scene.Find("Explosion(Clone)").transform.position);
		// Near is about 0.71 from the origin and receives power 10; Player, only 0.5 away, gets no
		// blast, and Far, 3 away, gets nothing.
		Assert.Contains("ApplyExplosion 10", near.got);
		Assert.DoesNotContain("ApplyExplosion 10", player.got);
		Assert.Empty(far.got);
	}

	[Fact]
	public void EnemyBulletBurstsOnThePlayerAndOnAShield()
	{
		Scene.New();
		GameObject prefab = Tank.Bullet("Enemy_Bullet", typeof(Bullet_1_Enemy_3D_CS));
		GameObject bullet = World.Spawn(prefab, new Vector3(1f, 0f, 0f));
		Probe player = World.Thing("Player", new Vector3(1f, 0f, 0f), "Player");
		Scene.Frames(1);
		// SetPower is sent after the start frame, and the blast the player receives then carries
		// 7.
		bullet.SendMessage("SetPower", 7f);
		Physics.Contact(bullet, player.gameObject, Vector3.zero);
		Scene.Frames(1);
		Assert.False(bullet);
		Assert.Contains("ApplyExplosion 7", player.got);

		bullet = World.Spawn(prefab, new Vector3(5f, 0f, 0f));
		// A trigger, not a contact, with a PlayerShield-tagged body also bursts the bullet, which
		// brings the explosion count to two.
		Physics.Trigger(bullet, World.Thing("Shield", new Vector3(5f, 0f, 0f), "PlayerShield").gameObject);
		Scene.Frames(1);
		Assert.False(bullet);
		Assert.Equal(2, Scene.Count("Explosion(Clone)"));
	}

	[Fact]
	public void PlainBulletExplosionBreaksABarrelInRangeWhichExplodesInTurn()
	{
		Scene.New();
		GameObject bullet = World.Spawn(Tank.Bullet("Bullet", typeof(Bullet_1_CS)), new Vector3(0f, 0f, 0f));
		var barrel = Scene.Make<Stuff_Explosive_Obj_CS>("Barrel");
		barrel.gameObject.AddComponent<Collider>();
		// The barrel needs its own explosion prefab so that it can go off in turn.
		barrel.explosionPrefab = Tank.Explosion().transform;
		barrel.transform.position = new Vector3(0.5f, 0f, 0f);
		Probe crate = World.Thing("Crate", new Vector3(2.5f, 0f, -2f), "Untagged", typeof(Rigidbody));
		Scene.Frames(1);
		// The bullet bursts at the contact point, the origin, and the barrel 0.5 away is in range.
		Physics.Contact(bullet, World.Thing("Wall", Vector3.zero).gameObject, Vector3.zero);
		// Two frames give the chained explosion time to happen, and two explosion clones are
		// expected.
		Scene.Frames(2);
		Assert.False(barrel);
		Assert.Equal(2, Scene.Count("Explosion(Clone)"));
		// Crate is about 3.2 from the bullet's blast. The barrel's blast, shown in the barrel test
		// to be moved to z = -2 with radius 2.5 and power 21, lands at (0.5,0,-2), exactly 2 from
		// the crate, so the crate gets one entry of 21 and a push along +x.
		Assert.Equal(new[] { "ApplyExplosion 21" }, crate.got);
		Assert.True(crate.GetComponent<Rigidbody>().velocity.x > 0f);
	}

	[Fact]
	public void ExplosionGoesOffOnceAtStartWhenNotToldAndRemovesItselfAfterTwoSeconds()
	{
		Scene.New();
		Probe near = World.Thing("Near", new Vector3(0.5f, 0f, 0f));
		GameObject explosion = World.Spawn(Tank.Explosion(), Vector3.zero);
		explosion.SendMessage("SetPower", 4f);
		Scene.Frames(1);
		// Explode is sent after the start frame, yet near must still hold only one entry of 4.
		explosion.SendMessage("Explode");
		Scene.Frames(1);
		Assert.Equal(new[] { "ApplyExplosion 4" }, near.got);
		// The explosion is expected to be gone once two more seconds have passed.
		Scene.Seconds(2f);
		Assert.False(explosion);
	}
}

// Gravity bullets
public class GravityBulletTests
{
	[Theory]
	[InlineData(typeof(Bullet_2_CS))]
	[InlineData(typeof(Bullet_2_3D_CS))]
	public void SticksToTheFirstNonPlayerBodyAndInvertsGravityAroundForFiveSeconds(Type script)
	{
		Scene.New();
		GameObject prefab = Tank.Bullet("Bullet_2", script);
		// The ring child is renamed Gravity_Ring on the prefab before spawning, so the clone
		// carries a child with that name for the lookup below.
		Scene.Make("Ring").transform.parent = prefab.transform;
		prefab.transform.FindChild("Ring").gameObject.name = "Gravity_Ring";
		GameObject bullet = World.Spawn(prefab, Vector3.zero);
		Probe player = World.Thing("Player", Vector3.zero, "Player", typeof(Rigidbody));
		Probe rock = World.Thing("Rock", new Vector3(0.5f, 0f, 0f));
		Probe crate = World.Thing("Crate", new Vector3(0f, 0.5f, 0f), "Untagged", typeof(Rigidbody));
		World.Thing("Other_Bullet", new Vector3(0f, 0.5f, 0f), "Player_Bullet", typeof(Rigidbody));
		Scene.Frames(1);
		Transform ring = bullet.transform.FindChild("Gravity_Ring");
		Assert.False(ring.gameObject.activeSelf);
		// Contact with the Player-tagged body must not stick the bullet, so it stays without a
		// parent.
		Physics.Contact(bullet, player.gameObject, Vector3.zero);
		Scene.Frames(1);
		Assert.Null(bullet.transform.parent);
		Physics.Contact(bullet, rock.gameObject, Vector3.zero);
		// Three frames after sticking to the rock, the bullet is the rock's child, has lost its
		// Rigidbody and shows the ring. Crate, a nearby Rigidbody, gets InvertGravity three times,
		// matching the frames stepped; the rock and the Player_Bullet-tagged body get none.
		Scene.Frames(3);
		Assert.Equal(rock.transform, bullet.transform.parent);
		Assert.Null(bullet.rigidbody);
		Assert.True(ring.gameObject.activeSelf);
		Assert.Equal(3, crate.got.Count(g => g == "InvertGravity"));
		Assert.DoesNotContain("InvertGravity", rock.got);
		Assert.Empty(Scene.Find("Other_Bullet").GetComponent<Probe>().got);
		// Lifetime window: the bullet is still present at 4.9 s and gone by 5.1 s.
		Scene.Seconds(4.9f);
		Assert.True(bullet);
		Scene.Seconds(0.2f);
		Assert.False(bullet);
	}
}

// Turrets
public class TurretTests
{
	/// <summary>
	/// Builds a Turret-tagged object with the given script, a Collider and ScoreFlashFollow3D, a
	/// Cannon_Start under the named child, and a Body that holds a kinematic Part, a Gear and a
	/// Chimney. The shell prefab, explosion and flash are then written into the script's fields by
	/// name.
	/// </summary>
	static GameObject Turret(Type script, string cannon)
	{
		GameObject turret = Scene.Make("Turret", script, typeof(Collider), typeof(ScoreFlashFollow3D));
		turret.tag = "Turret";
		Scene.Make("Turret/" + cannon + "/Cannon_Start");
		Scene.Make("Turret/Body");
		Scene.Make("Turret/Body/Part", typeof(Turret_Sub_CS), typeof(Rigidbody), typeof(Collider)).rigidbody.isKinematic = true;
		Scene.Make("Turret/Body/Gear", typeof(Gears_3D_CS));
		Scene.Make("Turret/Body/Chimney", typeof(Chimney_3D_CS), typeof(ParticleEmitter));
		Component s = turret.GetComponent(script);
		Tank.Set(s, "bullet_1", Tank.Bullet("Shell", typeof(Bullet_1_Enemy_3D_CS)).rigidbody);
		Tank.Set(s, "explosion", Tank.Explosion().transform);
		Tank.Set(s, "shot_expl", Scene.Prefab("Flash").transform);
		return turret;
	}

	/// <summary>
	/// Checks the broken state: a single explosion despite repeated hits, the collider removed,
	/// Part no longer kinematic, Chimney not emitting and Gear frozen for 1.9 s, with the turret
	/// gone by 2.1 s.
	/// </summary>
	static void AssertBroken(GameObject turret)
	{
		Assert.Equal(1, Scene.Count("Explosion(Clone)"));
		Assert.Null(turret.collider);
		Assert.False(Scene.Find("Part").rigidbody.isKinematic);
		Assert.False(Scene.Find("Chimney").particleEmitter.emit);
		float gear = Scene.Find("Gear").transform.localEulerAngles.z;
		Scene.Seconds(1.9f);
		Assert.Equal(gear, Scene.Find("Gear").transform.localEulerAngles.z);
		Assert.Equal(0, Scene.Count("Shell(Clone)") - 1);
		Scene.Seconds(0.2f);
		Assert.False(turret);
	}

	[Fact]
	public void TurretFiresEveryTwoSecondsAndBreaksOnceUnderExplosions()
	{
		Scene.New();
		GameObject turret = Turret(typeof(Turret_CS), "Base");
		// No shell at 1.9 s and one by 2.1 s gives a two-second fire period; meanwhile the gear
		// has turned past 50 degrees.
		Scene.Seconds(1.9f);
		Assert.Null(Scene.Find("Shell(Clone)"));
		Assert.True(Scene.Find("Gear").transform.localEulerAngles.z > 50f);
		Scene.Seconds(0.2f);
		Assert.Equal(10f, Scene.Field<float>(Scene.Find("Shell(Clone)").GetComponent<Bullet_1_Enemy_3D_CS>(), "expl_power"));
		// A blast of 5 leaves the score flash at 25%; 30 damage and another 5 then bring it to 0%.
		turret.SendMessage("ApplyExplosion", 5f);
		Assert.Equal(1, Scene.Logged("ScoreFlash Turret 25%"));
		turret.SendMessage("ApplyDamage", 30f);
		turret.SendMessage("ApplyExplosion", 5f);
		Scene.Frames(1);
		Assert.Equal(1, Scene.Logged("ScoreFlash Turret 0%"));
		AssertBroken(turret);
	}

	[Fact]
	public void TurretThreeDFlashesOnItsBodyAndBreaksOnceUnderDamage()
	{
		Scene.New();
		GameObject turret = Turret(typeof(Turret_3D_CS), "Cannon");
		Scene.Seconds(2.1f);
		Assert.Equal(1, Scene.Count("Shell(Clone)"));
		// Turret_3D_CS parents its muzzle flash to Body.
		Assert.Equal(Scene.Find("Body").transform, Scene.Find("Flash(Clone)").transform.parent);
		// A blast and then damage in the same frame still leave a single explosion.
		turret.SendMessage("ApplyExplosion", 7f);
		turret.SendMessage("ApplyDamage", 10f);
		Scene.Frames(1);
		AssertBroken(turret);
	}

	[Fact]
	public void SameTagBodiesAreIgnoredAfterTheirFirstContact()
	{
		Scene.New();
		GameObject turret = Turret(typeof(Turret_CS), "Base");
		Probe other = World.Thing("Other", Vector3.zero, "Turret");
		Probe stranger = World.Thing("Stranger", Vector3.zero);
		Scene.Frames(1);
		// Each body is contacted twice. The Turret-tagged one records one entry and the untagged
		// one two, so a same-tag body is skipped after its first touch.
		Physics.Contact(turret, other.gameObject, Vector3.zero);
		Physics.Contact(turret, other.gameObject, Vector3.zero);
		Physics.Contact(turret, stranger.gameObject, Vector3.zero);
		Physics.Contact(turret, stranger.gameObject, Vector3.zero);
		Assert.Single(other.got);
		Assert.Equal(2, stranger.got.Count);
	}
}

// Destructibles
public class DestructibleTests
{
	/// <summary>
	/// Makes the component at (1,2,3) with a Collider and sets hit_sound and explosionPrefab by
	/// field name; the explosion tests compare the spawned position against this point.
	/// </summary>
	static T Stuff<T>(string name) where T : Component
	{
		T stuff = Scene.Make<T>(name);
		stuff.gameObject.AddComponent<Collider>();
		stuff.transform.position = new Vector3(1f, 2f, 3f);
		Tank.Set(stuff, "hit_sound", new AudioClip("crash"));
		Tank.Set(stuff, "explosionPrefab", Tank.Explosion().transform);
		return stuff;
	}

	[Theory]
	[InlineData(typeof(Stuff_Obj_CS))]
	[InlineData(typeof(Stuff_Obj_3D_CS))]
	[InlineData(typeof(Tiles_Destructible_CS))]
	public void HardHitInAnyDirectionPlaysTheHitSound(Type script)
	{
		Scene.New();
		GameObject stuff = Scene.Make("Stuff", script, typeof(Collider));
		Tank.Set(stuff.GetComponent(script), "hit_sound", new AudioClip("crash"));
		GameObject rock = World.Thing("Rock", Vector3.zero).gameObject;
		Scene.Frames(1);
		// A relative velocity of (0.2,0,0.2) plays nothing, while (0,-5,0) plays the clip once.
		Physics.Contact(stuff, rock, new Vector3(0.2f, 0f, 0.2f));
		Assert.Equal(0, Scene.Logged("PlayClipAtPoint crash"));
		Physics.Contact(stuff, rock, new Vector3(0f, -5f, 0f));
		Assert.Equal(1, Scene.Logged("PlayClipAtPoint crash"));
	}

	[Theory]
	[InlineData(typeof(Stuff_Obj_3D_CS))]
	[InlineData(typeof(Tiles_Destructible_CS))]
	public void DrainedDamagePoolExplodesOnce(Type script)
	{
		Scene.New();
		// The helper is used with Component only for its collider and position. The script under
		// test is added afterwards, so its fields are set again on the new component.
		Component stuff = Stuff<Component>("Stuff");
		stuff = stuff.gameObject.AddComponent(script);
		Tank.Set(stuff, "explosionPrefab", Tank.Explosion().transform);
		Tank.Set(stuff, "expl_radius", 3f);
		Probe near = World.Thing("Near", new Vector3(2f, 2f, 0f));
		Scene.Frames(1);
		// The first blast of 30 is absorbed; the next two, in one frame, drain the pool and must
		// yield exactly one explosion.
		stuff.SendMessage("ApplyExplosion", 30f);
		Scene.Frames(1);
		Assert.Null(Scene.Find("Explosion(Clone)"));
		stuff.SendMessage("ApplyExplosion", 30f);
		stuff.SendMessage("ApplyExplosion", 30f);
		Scene.Frames(1);
		Assert.False(stuff);
		Assert.Equal(1, Scene.Count("Explosion(Clone)"));
		// The explosion lands at (1,2,0), keeping the object's x and y with z set to 0; Near at
		// (2,2,0) is 1 away, inside expl_radius 3, and receives 0.1.
		Assert.Equal(new Vector3(1f, 2f, 0f), World.LastExplosion().transform.position);
		Assert.Equal(new[] { "ApplyExplosion 0.1" }, near.got);
	}

	[Fact]
	public void ExplosiveBarrelGoesOnABlastOrImpactOverItsHealth()
	{
		Scene.New();
		var barrel = Stuff<Stuff_Explosive_Obj_CS>("Barrel");
		Scene.Frames(1);
		// A blast of 2 and an impact of (1,-0.9,0) leave the barrel standing; two more blasts of 3
		// then set it off.
		barrel.SendMessage("ApplyExplosion", 2f);
		Physics.Contact(barrel.gameObject, World.Thing("Rock", new Vector3(9f, 0f, 0f)).gameObject, new Vector3(1f, -0.9f, 0f));
		Scene.Frames(1);
		Assert.True(barrel);
		barrel.SendMessage("ApplyExplosion", 3f);
		barrel.SendMessage("ApplyExplosion", 3f);
		Scene.Frames(1);
		Assert.False(barrel);
		Assert.Equal(1, Scene.Count("Explosion(Clone)"));
		Explosion_CS explosion = World.LastExplosion();
		// The barrel at (1,2,3) explodes at (1,2,-2): z is replaced while x and y are kept.
		Assert.Equal(new Vector3(1f, 2f, -2f), explosion.transform.position);
		Assert.Equal(21f, explosion.expl_power, 3);
		Assert.Equal(70f, explosion.phys_power);
		Assert.Equal(2.5f, explosion.radius);

		Scene.New();
		barrel = Stuff<Stuff_Explosive_Obj_CS>("Barrel");
		Scene.Frames(1);
		// On a fresh barrel a single downward impact of 3 is enough.
		Physics.Contact(barrel.gameObject, World.Thing("Rock", Vector3.zero).gameObject, new Vector3(0f, -3f, 0f));
		Scene.Frames(1);
		Assert.False(barrel);
	}

	[Fact]
	public void ThreeDBarrelGoesOnImpactPlayerContactOrShield()
	{
		Scene.New();
		var barrel = Stuff<Stuff_Explosive_Obj_3D_CS>("Barrel");
		Scene.Frames(1);
		// A downward impact of 1 and a blast of 1 do not set off this barrel. Touching a distant
		// Player-tagged body does, with power 10 and radius 2.
		Physics.Contact(barrel.gameObject, World.Thing("Rock", new Vector3(9f, 0f, 0f)).gameObject, new Vector3(0f, -1f, 0f));
		barrel.SendMessage("ApplyExplosion", 1f);
		Scene.Frames(1);
		Assert.True(barrel);
		Physics.Contact(barrel.gameObject, World.Thing("Player", new Vector3(9f, 9f, 0f), "Player").gameObject, Vector3.zero);
		Scene.Frames(1);
		Assert.False(barrel);
		Assert.Equal(10f, World.LastExplosion().expl_power);
		Assert.Equal(2f, World.LastExplosion().radius);

		barrel = Stuff<Stuff_Explosive_Obj_3D_CS>("Barrel");
		// Here the barrel gets no start frame: a PlayerShield trigger followed by a blast of 5
		// sets it off.
		Physics.Trigger(barrel.gameObject, World.Thing("Shield", new Vector3(9f, 9f, 0f), "PlayerShield").gameObject);
		barrel.SendMessage("ApplyExplosion", 5f);
		Scene.Frames(1);
		Assert.False(barrel);
		Assert.Equal(2, Scene.Count("Explosion(Clone)"));
	}

	[Fact]
	public void PlainTileTouchedByThePlayerFadesOverAlphaTimeAndGoes()
	{
		Scene.New();
		var tile = Stuff<Tiles_Destructible_CS>("Tile");
		tile.gameObject.AddComponent<MeshRenderer>();
		// With alpha_time 2, the player's touch fades the tile to about half after 1 s and removes
		// it by 2.1 s; the explosive tile ignores the touch and stays opaque.
		tile.alpha_time = 2f;
		var hard = Stuff<Tiles_Destructible_CS>("Hard_Tile");
		hard.gameObject.AddComponent<MeshRenderer>();
		hard.explosive = true;
		GameObject player = World.Thing("Player", Vector3.zero, "Player").gameObject;
		Scene.Frames(1);
		Physics.Trigger(tile.gameObject, player);
		Physics.Trigger(hard.gameObject, player);
		Scene.Seconds(1f);
		Assert.Equal(0.5f, tile.renderer.material.color.a, 1);
		Scene.Seconds(1.1f);
		Assert.False(tile);
		Assert.True(hard);
		Assert.Equal(1f, hard.renderer.material.color.a);
	}
}

// Pickups
public class PickupTests
{
	/// <summary>
	/// Sets up the coin counter with its TextMesh and the prefab played when the last pickup goes.
	/// </summary>
	static void Counter()
	{
		var counter = Scene.Make<CoinsCounter_CS>("CoinsCounter");
		counter.text = counter.gameObject.AddComponent<TextMesh>();
		counter.coinGetPrefab = Scene.Prefab("AllCoins").transform;
	}

	/// <summary>
	/// Creates a pickup under Coins with a Collider and its CoinGet prefab; the counter's text
	/// follows how many pickups remain.
	/// </summary>
	static T Coin<T>(string name) where T : Component
	{
		T coin = Scene.Make<T>("Coins/" + name);
		coin.gameObject.AddComponent<Collider>();
		Tank.Set(coin, "coinGetPrefab", Scene.Prefab("CoinGet").transform);
		return coin;
	}

	static string Shown() { return Scene.Find("CoinsCounter").GetComponent<TextMesh>().text; }

	[Fact]
	public void CoinsSpinCreditThePlayerOnceAndTheLastPlaysTheAllCoinsEffectOnce()
	{
		Scene.New();
		GameObject player = Tank.Build(typeof(Player_3D_3_CS));
		Counter();
		var first = Coin<Coin_3D_CS>("Coin_1");
		first.coin_val = 5;
		Coin<Coin_3D_CS>("Coin_2");
		Scene.Frames(1);
		Assert.Equal("2", Shown());
		Scene.Frames(30);
		Assert.True(first.transform.localEulerAngles.y > 20f);
		// Two player triggers in a row must credit and remove the coin once, leaving one CoinGet
		// clone.
		Physics.Trigger(first.gameObject, player);
		Physics.Trigger(first.gameObject, player);
		Scene.Frames(1);
		Assert.False(first);
		Assert.Equal("1", Shown());
		Assert.Equal(1, Scene.Count("CoinGet(Clone)"));
		Physics.Trigger(Scene.Find("Coin_2"), player);
		Scene.Frames(1);
		// The last pickup blanks the counter text instead of showing 0 and spawns AllCoins once.
		Assert.Equal("", Shown());
		Assert.Equal(1, Scene.Count("AllCoins(Clone)"));
		Scene.Restart();
		// The saved total of 6 is the first coin's 5 plus 1 from the second, which keeps its
		// default coin_val.
		Assert.Equal(6, PlayerPrefs.GetInt("coins"));
	}

	[Fact]
	public void BananaCountsWithoutCreditAndTheLastPlaysTheEffectOnce()
	{
		Scene.New();
		Counter();
		var banana = Coin<Banana_CS>("Banana");
		GameObject player = World.Thing("Player", Vector3.zero, "Player").gameObject;
		Scene.Frames(1);
		// A trigger from a non-player leaves the banana in place; the player's pickup counts
		// toward the last-item effect but adds no coins.
		Physics.Trigger(banana.gameObject, World.Thing("Rock", Vector3.zero).gameObject);
		Assert.True(banana);
		Physics.Trigger(banana.gameObject, player);
		Scene.Frames(1);
		Assert.False(banana);
		Assert.Equal(1, Scene.Count("AllCoins(Clone)"));
		Assert.Equal(0, PlayerPrefs.GetInt("coins"));
	}

	[Fact]
	public void ChestOpensForThePlayerRaisesTheCoinAndGoesASecondLater()
	{
		Scene.New();
		Counter();
		var coin = Coin<Coin_3D_Treasure_CS>("Chest_Coin");
		var chest = Scene.Make<Treasure_CS>("Chest");
		chest.gameObject.AddComponent<Collider>();
		chest.anim = chest.gameObject.AddComponent<Animation>();
		chest.part = chest.gameObject.AddComponent<ParticleSystem>();
		chest.coin = coin;
		GameObject player = World.Thing("Player", Vector3.zero, "Player").gameObject;
		Scene.Frames(1);
		// The chest coin starts at scale 0.3 after the start frame.
		Assert.Equal(0.3f, coin.transform.localScale.x);
		Physics.Trigger(chest.gameObject, player);
		Physics.Trigger(chest.gameObject, player);
		Assert.True(chest.anim.isPlaying && chest.part.isPlaying);
		// At 1.5 s the coin is near y 0.45 and scale 1.5. By 1.7 s it is collected and the counter
		// is blanked, and the chest follows between 2.6 s and 2.8 s.
		Scene.Seconds(1.5f);
		Assert.Equal(0.45f, coin.transform.position.y, 1);
		Assert.Equal(1.5f, coin.transform.localScale.x, 1);
		Scene.Seconds(0.2f);
		Assert.False(coin);
		Assert.Equal("", Shown());
		Assert.Equal(1, Scene.Count("AllCoins(Clone)"));
		Scene.Seconds(0.9f);
		Assert.True(chest);
		Scene.Seconds(0.2f);
		Assert.False(chest);
	}

	[Fact]
	public void ShieldItemSpinsFlickersAndGivesTheShield()
	{
		Scene.New();
		GameObject player = Tank.Build(typeof(Player_3D_3_CS));
		var item = Scene.Make<Shidel_Item_3D_CS>("Shield_Item");
		item.gameObject.AddComponent<Collider>();
		Transform shield = Scene.Make("Shield_Item/Shield").transform;
		item.a_light = item.gameObject.AddComponent<Light>();
		item.a_light.intensity = 5f;
		item.shieldGetPrefab = Scene.Prefab("ShieldGet").transform;
		Scene.Frames(1);
		// Half a second turns the shield child past 20 degrees and lowers the light from 5 into
		// the 3 to 4 range.
		Scene.Seconds(0.5f);
		Assert.True(shield.localEulerAngles.y > 20f);
		Assert.InRange(item.a_light.intensity, 3f, 4f);
		Physics.Trigger(item.gameObject, player);
		Scene.Frames(1);
		Assert.False(item);
		Assert.Equal(1, Scene.Count("ShieldGet(Clone)"));
		// Collecting the item turns on the TankShield part of the built player.
		Assert.True(Tank.Part("Body/ModBody/TankShield").gameObject.activeSelf);
	}
}

// Hazards
public class HazardTests
{
	[Fact]
	public void SawDamagesEachStepMovesTheSparksAndCalmsDown()
	{
		Scene.New();
		var saw = Scene.Make<Saw_CS>("Saw");
		saw.gameObject.AddComponent<AudioSource>();
		saw.gameObject.AddComponent<Collider>();
		saw.sparks = Scene.Make("Sparks");
		Probe player = World.Thing("Player", new Vector3(2f, 0f, 0f), "Player");
		Scene.Frames(1);
		Assert.False(saw.sparks.activeSelf);
		Assert.Equal(1.5f, saw.audio.pitch);
		// An enter and a stay contact add up to 0.4 damage, 0.2 each; the sparks show at (1,0,0)
		// and the pitch rises from 1.5 to 2.5.
		Physics.Contact(saw.gameObject, player.gameObject, Vector3.zero);
		Physics.Contact(saw.gameObject, player.gameObject, Vector3.zero, ContactPhase.Stay);
		Assert.Equal(0.4f, player.damage, 3);
		Assert.True(saw.sparks.activeSelf);
		Assert.Equal(new Vector3(1f, 0f, 0f), saw.sparks.transform.position);
		Assert.Equal(2.5f, saw.audio.pitch);
		// The pitch holds at 2.5 through 0.4 s and drops back, with the sparks off, by 0.6 s.
		Scene.Seconds(0.4f);
		Assert.Equal(2.5f, saw.audio.pitch);
		Scene.Seconds(0.2f);
		Assert.Equal(1.5f, saw.audio.pitch);
		Assert.False(saw.sparks.activeSelf);
		Physics.Contact(saw.gameObject, player.gameObject, Vector3.zero);
		// An exit right after a fresh contact returns the pitch to 1.5 at once.
		Physics.Contact(saw.gameObject, player.gameObject, Vector3.zero, ContactPhase.Exit);
		Assert.Equal(1.5f, saw.audio.pitch);
	}

	[Fact]
	public void DamageAreaHurtsOnlyThePlayerWhileInside()
	{
		Scene.New();
		GameObject area = Scene.Make("Area", typeof(DamageArea_3D_CS), typeof(Collider));
		Probe player = World.Thing("Player", Vector3.zero, "Player");
		Probe crate = World.Thing("Crate", Vector3.zero);
		// Three stays by the player add 0.1 each, for 0.3 in total, while the untagged crate takes
		// no damage.
		for (int i = 0; i < 3; i++) Physics.Trigger(area, player.gameObject, ContactPhase.Stay);
		Physics.Trigger(area, crate.gameObject, ContactPhase.Stay);
		Assert.Equal(0.3f, player.damage, 3);
		Assert.Equal(0f, crate.damage);
	}

	[Fact]
	public void DeathTriggerKillsThePlayer()
	{
		Scene.New();
		GameObject pit = Scene.Make("Pit", typeof(Death_Trigger_CS), typeof(Collider));
		GameObject player = Tank.Build(typeof(Player_3D_3_CS));
		Probe crate = World.Thing("Crate", Vector3.zero);
		Scene.Frames(1);
		// The crate trigger is ignored; the player trigger destroys the player and gives the Probe
		// on General_3D one ToRestart entry.
		Physics.Trigger(pit, crate.gameObject);
		Physics.Trigger(pit, player);
		Scene.Frames(1);
		Assert.False(player);
		Assert.Equal(new[] { "ToRestart" }, Scene.Find("General_3D").GetComponent<Probe>().got);
		Assert.DoesNotContain("Death", crate.got);
	}
}

// Level helpers
public class HelperTests
{
	[Fact]
	public void TutorialTriggerCallsItsMethodOnceForThePlayer()
	{
		Scene.New();
		Probe tutorial = Scene.Make<Probe>("Tutorial_Triggers");
		GameObject trigger = Scene.Make("Trigger", typeof(Tutorial_Trigger_1_CS), typeof(Collider));
		Scene.Frames(1);
		// A non-player trigger does nothing; the player's trigger removes the trigger and calls
		// Trigger_1 once.
		Physics.Trigger(trigger, World.Thing("Crate", Vector3.zero).gameObject);
		Physics.Trigger(trigger, World.Thing("Player", Vector3.zero, "Player").gameObject);
		Scene.Frames(1);
		Assert.False(trigger);
		Assert.Equal(new[] { "Trigger_1" }, tutorial.got);
	}

	[Fact]
	public void ArrowsFadeInOverTheirTimeFadeAtPointFadeAndGoAtPointEnd()
	{
		Scene.New();
		GameObject arrows = Scene.Make("Arrows", typeof(ArrowPath_CS), typeof(Collider));
		Renderer[] renderers = new Renderer[3];
		for (int i = 0; i < 3; i++) renderers[i] = Scene.Make<MeshRenderer>("Arrows/Arrow_" + i);
		// At 0.65 s the third arrow is about half faded in, and by 1.65 s the first is fully
		// opaque.
		Scene.Seconds(0.65f);
		Assert.Equal(0.5f, renderers[2].material.color.a, 1);
		Scene.Seconds(1f);
		Assert.Equal(1f, renderers[0].material.color.a);
		// Touching Point_Fade starts the fade-out, about half done after 0.4 s; touching Point_End
		// removes the arrows.
		Physics.Trigger(arrows, Scene.Make("Point_Fade", typeof(Collider)));
		Scene.Seconds(0.4f);
		Assert.Equal(0.5f, renderers[1].material.color.a, 1);
		Physics.Trigger(arrows, Scene.Make("Point_End", typeof(Collider)));
		Scene.Frames(1);
		Assert.False(arrows);
	}

	[Fact]
	public void RotateSpinsThenReturnsToItsStartAngleUnlessLocked()
	{
		Scene.New();
		var model = Scene.Make<Rotate_CS>("Model");
		Scene.Frames(1);
		// The start angle is 60. One second of Rotate(true) brings it to about 35, one second of
		// Rotate(false) returns it to 60, and with rotate_lock set Rotate(true) leaves it at 60.
		Assert.Equal(60f, model.transform.localEulerAngles.y, 2);
		model.Rotate(true);
		Scene.Seconds(1f);
		Assert.Equal(35f, model.transform.localEulerAngles.y, 0);
		model.Rotate(false);
		Scene.Seconds(1f);
		Assert.Equal(60f, model.transform.localEulerAngles.y, 2);
		model.rotate_lock = true;
		model.Rotate(true);
		Scene.Seconds(1f);
		Assert.Equal(60f, model.transform.localEulerAngles.y, 2);
		// At 30 fps a restoring frame turns 13.3 degrees, more than the 12-degree window.
		model.rotate_lock = false;
		model.Rotate(true);
		// Eight turning frames followed by sixty restoring frames must still settle exactly on 60.
		Scene.Frames(8, 1f / 30f);
		model.Rotate(false);
		Scene.Frames(60, 1f / 30f);
		Assert.Equal(60f, model.transform.localEulerAngles.y, 2);
	}

	[Fact]
	public void CameraKeepsLookingAtItsCenter()
	{
		Scene.New();
		var look = Scene.Make<Camera_LookAt_3D>("Camera");
		look.center = Scene.Make("Center").transform;
		look.center.position = new Vector3(10f, 0f, 0f);
		Scene.Frames(1);
		// The +z forward vector, turned by the camera's rotation, must point at the center: +x for
		// (10,0,0) and -z for (0,0,-5).
		Assert.Equal(new Vector3(1f, 0f, 0f), look.transform.rotation * new Vector3(0f, 0f, 1f));
		look.center.position = new Vector3(0f, 0f, -5f);
		Scene.Frames(1);
		Assert.Equal(new Vector3(0f, 0f, -1f), look.transform.rotation * new Vector3(0f, 0f, 1f));
	}

	[Fact]
	public void BatteryStartsFullAndShowsEmpty()
	{
		Scene.New();
		var battery = Scene.Make<Battery_CS>("Battery");
		battery.battery_Full = Scene.Make("Battery/Full").transform;
		battery.battery_Empty = Scene.Make("Battery/Empty").transform;
		// Full is switched off before the start frame, so the checks show that the start turns it
		// back on.
		battery.battery_Full.gameObject.SetActive(false);
		Scene.Frames(1);
		Assert.True(battery.battery_Full.gameObject.activeSelf);
		Assert.False(battery.battery_Empty.gameObject.activeSelf);
		battery.SendMessage("SetEmpty");
		Assert.False(battery.battery_Full.gameObject.activeSelf);
		Assert.True(battery.battery_Empty.gameObject.activeSelf);
	}
}
