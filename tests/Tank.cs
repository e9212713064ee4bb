using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Test double: records the messages the game sends to the object it sits on.</summary>
public class Probe : MonoBehaviour
{
	public List<string> got = new List<string>();
	public float life = -1f;
	public float damage;

	void Life(float value) { life = value; }
	void Death() { got.Add("Death"); }
	void ToRestart() { got.Add("ToRestart"); }
	void AllCoinsOk() { got.Add("AllCoinsOk"); }
	void Trigger_1() { got.Add("Trigger_1"); }
	void InvertGravity() { got.Add("InvertGravity"); }
	void ApplyDamage(float value) { damage += value; }
	void ApplyExplosion(float power) { got.Add("ApplyExplosion " + power); }
	void OnCollisionEnter(Collision collision) { got.Add("Hit " + collision.gameObject.name); }
}

/// <summary>Builds a tank as the levels have it, with the scene objects its script looks up.</summary>
static class Tank
{
	public static GameObject Bullet(string name, Type script)
	{
		GameObject bullet = Scene.Prefab(name, typeof(Rigidbody), typeof(Collider), script);
		bullet.tag = "Player_Bullet";
		Set(bullet.GetComponent(script), "explosionPrefab", Explosion().transform);
		return bullet;
	}

	public static GameObject Explosion()
	{
		return Engine.Objects().FirstOrDefault(o => o.name == "Explosion" && Engine.IsPrefab(o)) ?? Scene.Prefab("Explosion", typeof(Explosion_CS));
	}

	public static void Set(object script, string field, object value)
	{
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.SetValue(script, value);
	}

	public static GameObject Build(Type script)
	{
		Scene.Make("Main Camera", typeof(Camera)).transform.position = new Vector3(0f, 3.5f, -13f);
		Scene.Make("General_3D", typeof(Probe));
		for (int i = 1; i <= 5; i++) Scene.Make("Heart_" + i, typeof(Probe));
		GameObject player = Scene.Make("Player", script, typeof(Collider));
		player.tag = "Player";
		Scene.Make("Player/AudioList");
		Scene.Make("Player/Body", typeof(Rigidbody), typeof(Player_SubObj_CS), typeof(AudioSource), typeof(ParticleSystem));
		Scene.Make("Player/Body/ModBody", typeof(MeshRenderer), typeof(AudioSource));
		string parts = script == typeof(Player_3D_CS) ? "Player/Body/" : "Player/Body/ModBody/";
		foreach (string part in new[] { "Cannon_Start", "Gravity_Ring", "TankShield" }) Scene.Make(parts + part);
		Scene.Make((script == typeof(Player_3D_2_CS) ? "Player/Body/ModBody/" : "Player/Body/") + "Damage_Cloud");
		foreach (string wheel in new[] { "Rear/Wheel_Rear_Dx", "Rear/Wheel_Rear_Sx", "Front/Wheel_Front_Dx", "Front/Wheel_Front_Sx" })
			Scene.Make("Player/Body/Wheel_" + wheel, typeof(Rigidbody), typeof(HingeJoint), typeof(GearGroundColl_CS), typeof(Collider));

		Component tank = player.GetComponent(script);
		Set(tank, "body_mesh", Scene.Make<MeshRenderer>("Player/Body/ModBody"));
		Set(tank, "bullet_1", Bullet("Bullet_1", typeof(Bullet_1_3D_CS)).rigidbody);
		Set(tank, "bullet_2", Bullet("Bullet_2", typeof(Bullet_2_3D_CS)).rigidbody);
		Set(tank, "MegaBullet_1", Bullet("Mega", typeof(Bullet_1_3D_CS)).rigidbody);
		Set(tank, "shot_expl", Scene.Prefab("Shot").transform);
		Set(tank, "explosionPrefab", Explosion().transform);
		Set(tank, "chimneys", new[] { Scene.Make<ParticleSystem>("Player/Body") });
		Set(tank, "wheel_front_coll", Scene.Make<GearGroundColl_CS>("Player/Body/Wheel_Front/Wheel_Front_Dx"));
		Set(tank, "wheel_rear_coll", Scene.Make<GearGroundColl_CS>("Player/Body/Wheel_Rear/Wheel_Rear_Dx"));
		return player;
	}

	/// <summary>A reload button with the children it looks up, and the EasyTouch object it tells of touches.</summary>
	public static T ReloadButton<T>(string name) where T : Component
	{
		Scene.Make("EasyTouch", typeof(Pinch_CS));
		foreach (string child in new[] { "Label", "Background_On", "Background_Off", "Background_Load" }) Scene.Make(name + "/" + child);
		return Scene.Make<T>(name);
	}

	/// <summary>A part of the tank by its path under Player.</summary>
	public static Transform Part(string path)
	{
		Transform t = Scene.Find("Player").transform;
		foreach (string name in path.Split('/')) t = t.FindChild(name);
		return t;
	}
	public static Rigidbody Body { get { return Part("Body").rigidbody; } }
}
