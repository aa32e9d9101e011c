using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game's scripts: builds the scenes and prefabs in code, runs frames at 60 a
/// second and feeds them the keys and clicks of typed commands.
/// </summary>
public class Host
{
	/// <summary>
	/// Layer index for walkable blocks. The constructor names it "Maze", and Floor puts every block
	/// on it.
	/// </summary>
	public const int Maze = 8;
	/// <summary>
	/// One frame of game time. Frames turns seconds into a whole number of these, so 0.5 s is 30
	/// steps.
	/// </summary>
	const float Frame = 1f / 60f;

	Transform m_DeathEffect, m_Explosion, m_FireBall;
	RectTransform m_SuccessUI;
	Sprite m_Lock = new Sprite { name = "Lock" }, m_Level = new Sprite { name = "Level" };

	/// <summary>A new run of the program: fresh preferences, the prefabs made, scene 0 loaded.</summary>
	public Host()
	{
		Engine.Reset();
		Engine.Layers[0] = "Default";
		Engine.Layers[Maze] = "Maze";
		// Indexed by scene number: 0 is the start menu and 1 is level select. Scenes 2 to 4 are
		// all built by Level, and Coin turns them into levels 0 to 2.
		Engine.Scenes = new Action[] { StartMenu, LevelSelect, Level, Level, Level };
		m_DeathEffect = Engine.Prefab(() => Effect("DeathEffect", 1f).AddComponent<MonsterDeath>().gameObject).transform;
		m_Explosion = Engine.Prefab(() => Effect("Explosion", 0.5f).AddComponent<CFX_AutoDestructShuriken>().gameObject).transform;
		m_FireBall = Engine.Prefab(() =>
		{
			GameObject ball = Obj("FireBall", Vector3.zero);
			Box(ball, Vector3.one * 0.3f, true);
			ball.AddComponent<Rigidbody>();
			ball.AddComponent<FireBall>().m_ExplPar = m_Explosion;
			return ball;
		}).transform;
		foreach (string path in Fruits.m_fruits)
			Engine.Register(path, Engine.Prefab(() =>
			{
				// The object takes the part after the last '/', or the whole path when there is
				// none.
				GameObject fruit = Obj(path.Substring(path.LastIndexOf('/') + 1), Vector3.zero);
				fruit.tag = "Fruit";
				// A 0.5 box lifted by half its height, so its bottom sits at the object's
				// position.
				Box(fruit, Vector3.one * 0.5f, false).center = Vector3.up * 0.25f;
				fruit.AddComponent<Fruit>();
				return fruit;
			}));
		Engine.Load(0);
	}

	static GameObject Obj(string name, Vector3 position, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		go.transform.parent = parent;
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static GameObject Effect(string name, float duration)
	{
		GameObject effect = Obj(name, Vector3.zero);
		effect.AddComponent<ParticleSystem>().duration = duration;
		return effect;
	}

	static RectTransform Panel(string name)
	{
		// Asked for with RectTransform so that the cast on the return holds.
		var panel = new GameObject(name, typeof(RectTransform));
		panel.AddComponent<Canvas>();
		panel.SetActive(false);
		return (RectTransform)panel.transform;
	}

	// A block of the Maze layer whose top centre is at the position.
	static void Floor(Vector3 top, Vector3 size)
	{
		GameObject floor = Obj("Floor", top);
		floor.layer = Maze;
		// Shifted down by half its height so the top face is at the position. A height of 1 at y 0
		// spans y -1 to 0.
		Box(floor, size, false).center = Vector3.down * size.y / 2f;
	}

	void StartMenu()
	{
		GameObject menu = Obj("StartMenu", Vector3.zero);
		menu.AddComponent<Canvas>();
		menu.AddComponent<StartCon>();
	}

	void LevelSelect()
	{
		GameObject select = Obj("LevelSelect", Vector3.zero);
		select.AddComponent<Canvas>();
		select.AddComponent<LoadScene>();
		select.AddComponent<BtnSetImg>().m_LockImg = m_Lock;
		// Children in order Level1 to Level3. "click level n" picks child n, counted from 0.
		for (int i = 0; i < 3; i++)
		{
			GameObject button = Obj("Level" + (i + 1), Vector3.zero, select.transform);
			button.AddComponent<Image>().sprite = m_Level;
			button.AddComponent<Button>();
		}
	}

	void Level()
	{
		Floor(Vector3.zero, new Vector3(12f, 1f, 12f));
		GameObject hero = Obj("Hero", Vector3.zero);
		hero.tag = "Player";
		CharacterController body = hero.AddComponent<CharacterController>();
		// Centre at half the height, so the capsule runs from the feet at the position up to 1.8.
		body.center = Vector3.up * 0.9f;
		body.radius = 0.4f;
		body.height = 1.8f;
		HeroController(hero.AddComponent<Animator>());
		hero.AddComponent<AudioSource>();
		CharaCon chara = hero.AddComponent<CharaCon>();
		chara.m_audios = new[] { "Walk", "Hit", "Eat" }.Select(n => new AudioClip { name = n }).ToArray();
		GameObject hud = Obj("HUD", Vector3.zero);
		hud.AddComponent<Canvas>();
		chara.m_Text = hud.AddComponent<Text>();
		chara.m_LifeImg = Enumerable.Range(0, 5).Select(i => Obj("Heart" + i, Vector3.zero, hud.transform).AddComponent<Image>()).ToArray();
		chara.m_FailUI = Panel("FailUI");
		chara.m_DeathEff = m_DeathEffect;
		GameObject cam = Obj("Main Camera", Vector3.up * 10f);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraCon>();
		// Coins read m_SuccessUI when they are made, so they have to be built after the level that
		// sets it.
		m_SuccessUI = Panel("SuccessUI");
		Obj("LoadScene", Vector3.zero).AddComponent<LoadScene>();
	}

	// Layer 0 Idle and Fall; layer 2 "Action": Empty, Attack, Defence and Hit.
	static void HeroController(Animator anim)
	{
		int body = Engine.Layer(anim, "Base");
		Engine.State(anim, body, "Idle", 1f);
		Engine.State(anim, body, "Fall", 1f, new HeroFall());
		Engine.Transition(anim, body, "Idle", "Fall", "Jump");
		Engine.Transition(anim, body, "Idle", "Fall", "Fall");
		Engine.Transition(anim, body, "Fall", "Idle", "Landing");
		// Has no states but holds index 1, so Action is layer 2.
		Engine.Layer(anim, "Layer1");
		int act = Engine.Layer(anim, "Action");
		Engine.State(anim, act, "Empty", 1f);
		Engine.State(anim, act, "Attack", 0.5f);
		Engine.State(anim, act, "Defence", 1f, new CharaDef());
		Engine.State(anim, act, "Hit", 0.5f, new HeroHit());
		// Fires "Attack" at 0.5 of a 0.5 s state, so 0.25 s after entering.
		Engine.Event(anim, act, "Attack", 0.5f, "Attack");
		Engine.Transition(anim, act, "Empty", "Attack", "Attack");
		// A null condition leaves once the state has run its length.
		Engine.Transition(anim, act, "Attack", "Empty", null);
		Engine.Transition(anim, act, "Empty", "Defence", "Defence=true");
		Engine.Transition(anim, act, "Defence", "Empty", "Defence=false");
		// A null source state means any state. Either trigger leads to Hit.
		Engine.Transition(anim, act, null, "Hit", "Any2Hit");
		Engine.Transition(anim, act, null, "Hit", "BeHit");
		Engine.Transition(anim, act, "Hit", "Empty", null);
	}

	// Idle, Patrol, Rotat, Walk and Bite, with BeHit and Dizzy from any state.
	static void EnemyController(Animator anim)
	{
		int l = Engine.Layer(anim, "Base");
		Engine.State(anim, l, "Idle", 1f, new WolfIdle());
		Engine.State(anim, l, "Patrol", 1f, new WolfPatrol());
		Engine.State(anim, l, "Rotat", 1f, new WolfRotat());
		Engine.State(anim, l, "Walk", 1f, new WalkToPlayer());
		Engine.State(anim, l, "Bite", 1f);
		Engine.State(anim, l, "BeHit", 0.5f);
		Engine.State(anim, l, "Dizzy", 2f);
		// Fires "Attack" 0.5 s into the 1 s Bite.
		Engine.Event(anim, l, "Bite", 0.5f, "Attack");
		Engine.Transition(anim, l, "Idle", "Patrol", "Patrol");
		Engine.Transition(anim, l, "Idle", "Bite", "Bite");
		Engine.Transition(anim, l, "Patrol", "Rotat", "ToHero");
		Engine.Transition(anim, l, "Rotat", "Walk", "ToHero");
		Engine.Transition(anim, l, "Walk", "Bite", "Bite");
		Engine.Transition(anim, l, "Walk", "Patrol", "Patrol");
		Engine.Transition(anim, l, "Bite", "Idle", null);
		Engine.Transition(anim, l, null, "BeHit", "BeHit");
		Engine.Transition(anim, l, null, "Dizzy", "Dizzy");
		Engine.Transition(anim, l, "BeHit", "Idle", null);
		Engine.Transition(anim, l, "Dizzy", "Idle", null);
	}

	// An enemy of the kind, patrolling 2 to each side of the position (a dragon at its height).
	GameObject Enemy(EnemyKind kind, Vector3 at)
	{
		GameObject enemy = Obj(kind.ToString(), at);
		enemy.tag = "Enemy";
		if (kind == EnemyKind.Ghost)
		{
			CapsuleCollider capsule = enemy.AddComponent<CapsuleCollider>();
			capsule.center = Vector3.up * 0.8f;
			capsule.radius = 0.4f;
			capsule.height = 1.6f;
			enemy.AddComponent<Rigidbody>();
			enemy.AddComponent<SkinnedMeshRenderer>().material.color = new Color(0.8f, 0.8f, 0.8f, 0.8f);
			enemy.AddComponent<Cloaking>();
		}
		else
		{
			CharacterController body = enemy.AddComponent<CharacterController>();
			body.center = Vector3.up * 0.5f;
			body.radius = kind == EnemyKind.Dragon ? 0.5f : 0.4f;
			body.height = 1f;
		}
		EnemyController(enemy.AddComponent<Animator>());
		EnemyData data = enemy.AddComponent<EnemyData>();
		data.m_EnemyKind = kind;
		// A dragon patrols at height 2 whatever its y. At (3, 0, 5) its points are (1, 2, 5) and
		// (5, 2, 5).
		Vector3 route = kind == EnemyKind.Dragon ? new Vector3(at.x, 2f, at.z) : at;
		data.m_MovePos = new[] { route + Vector3.left * 2f, route + Vector3.right * 2f };
		switch (kind)
		{
		case EnemyKind.Wolf:
			WolfData wolf = enemy.AddComponent<WolfData>();
			wolf.m_DeathEffect = m_DeathEffect;
			// Parented to the enemy so they move with it, 1.2 above the spawn point, and inactive
			// until shown.
			GameObject stars = Obj("Stars", at + Vector3.up * 1.2f, enemy.transform);
			stars.AddComponent<StarRotat>();
			stars.SetActive(false);
			wolf.m_Stars = stars.transform;
			break;
		case EnemyKind.Zombie:
			enemy.AddComponent<ZombData>().m_DeathEffect = m_DeathEffect;
			break;
		case EnemyKind.Ghost:
			GhostData ghost = enemy.AddComponent<GhostData>();
			ghost.m_DeathEffect = m_DeathEffect;
			// The coin waits hidden at the spawn point.
			ghost.m_Coin = HiddenCoin(at);
			break;
		case EnemyKind.Dragon:
			data.m_NearDis = 6f;
			DragonData dragon = enemy.AddComponent<DragonData>();
			dragon.m_DeathEffect = m_DeathEffect;
			dragon.m_Bullet = m_FireBall;
			dragon.m_Coin = HiddenCoin(at);
			break;
		}
		return enemy;
	}

	Transform HiddenCoin(Vector3 at)
	{
		GameObject coin = Coin(at);
		coin.SetActive(false);
		return coin.transform;
	}

	GameObject Coin(Vector3 at)
	{
		GameObject coin = Obj("Coin", at);
		Box(coin, Vector3.one, true).center = Vector3.up * 0.5f;
		CoinRotat rotat = coin.AddComponent<CoinRotat>();
		// Scenes 2 to 4 give levels 0 to 2. A coin made in scene 0 or 1 gets a negative level.
		rotat.m_CurrLv = Application.loadedLevel - 2;
		rotat.m_SuccessUI = m_SuccessUI;
		return coin;
	}

	void Spawn(string kind, Vector3 p)
	{
		switch (kind)
		{
		case "floor":
			Floor(p, new Vector3(4f, 1f, 4f));
			break;
		case "crate":
			GameObject crate = Obj("Crate", p);
			Box(crate, Vector3.one, false).center = Vector3.up * 0.5f;
			crate.AddComponent<Rigidbody>();
			break;
		case "fruit":
			// The int Range leaves out 4, so this is one of the first four paths, and
			// Fruits.m_fruits needs at least four.
			UnityEngine.Object.Instantiate(Resources.Load(Fruits.m_fruits[UnityEngine.Random.Range(0, 4)]), p, Quaternion.identity);
			break;
		case "wolf":
		case "zombie":
		case "ghost":
		case "dragon":
			// Parsed ignoring case, so "wolf" gives EnemyKind.Wolf.
			Enemy((EnemyKind)Enum.Parse(typeof(EnemyKind), kind, true), p);
			break;
		case "fire":
			GameObject torch = Obj("Torch", p);
			torch.tag = "Fire";
			Box(torch, new Vector3(1f, 2f, 1f), true).center = Vector3.up;
			FireCon fire = torch.AddComponent<FireCon>();
			fire.m_FireOn = true;
			fire.m_Fire = Obj("Flame", p + Vector3.up * 2f, torch.transform).transform;
			break;
		case "coin":
			Coin(p);
			break;
		case "ship":
			GameObject ship = Obj("Spaceship", p);
			ship.tag = "Spaceship";
			Box(ship, Vector3.one * 2f, false).center = Vector3.up;
			ship.AddComponent<Spaceship>();
			ship.AddComponent<SceneCon>().m_Canvas = Panel("ShipCanvas").GetComponent<Canvas>();
			break;
		case "door":
			GameObject door = Obj("Door", p);
			Box(door, new Vector3(2f, 3f, 0.5f), false).center = Vector3.up * 1.5f;
			Door0 door0 = door.AddComponent<Door0>();
			// Closed at the spawn height and open 3 lower, the door's full height.
			door0.m_CloseH = p.y;
			door0.m_OpenH = p.y - 3f;
			GameObject plate = Obj("Plate", p + Vector3.back * 1.5f);
			Box(plate, new Vector3(1f, 0.5f, 1f), true).center = Vector3.up * 0.25f;
			plate.AddComponent<Cog0>().m_door = door.transform;
			GameObject way = Obj("Doorway", p);
			Box(way, new Vector3(2f, 2f, 1f), true).center = Vector3.up;
			way.AddComponent<DoorTrigger>().m_Door = door.transform;
			break;
		case "lift":
			GameObject lift = Obj("Lift", p);
			Box(lift, new Vector3(2f, 0.3f, 2f), false).center = Vector3.down * 0.15f;
			lift.AddComponent<Board1>();
			for (int i = 0; i < 2; i++)
			{
				// i = 0 gives p + (-2, 0, -3), and i = 1 gives p + (2, 0, -3).
				GameObject button = Obj("Switch" + i, p + new Vector3(i * 4f - 2f, 0f, -3f));
				Box(button, new Vector3(1f, 0.5f, 1f), true).center = Vector3.up * 0.25f;
				Cog1 cog = button.AddComponent<Cog1>();
				cog.m_ID = i;
				cog.m_board = lift.transform;
			}
			break;
		case "log":
			GameObject log = Obj("Log", p);
			// A solid slab below p, and a trigger 1 high above it.
			Box(log, new Vector3(1.5f, 0.5f, 1.5f), false).center = Vector3.down * 0.25f;
			Box(log, new Vector3(1.5f, 1f, 1.5f), true).center = Vector3.up * 0.5f;
			// Travels between p and the point 4 to the right of it.
			log.AddComponent<WoodMove>().m_MovePos = new[] { p, p + Vector3.right * 4f };
			break;
		case "spawner":
			// The wolf prefab is built for this spawner, so its patrol route lies around this
			// spawner's position.
			Obj("Spawner", p).AddComponent<WolfSpawner>().m_wolf = Engine.Prefab(() => Enemy(EnemyKind.Wolf, p)).transform;
			break;
		case "testmove":
			Obj("TestMove", p).AddComponent<TestMove>();
			break;
		default:
			throw new ArgumentException("unknown kind " + kind);
		}
	}

	/// <summary>Runs the commands, one a line, and returns what they print.</summary>
	public string Run(string commands)
	{
		var output = new StringBuilder();
		foreach (string line in commands.Split('\n'))
		{
			// Empty entries are dropped, so blank lines and extra spaces are ignored.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			// Missing words, bad numbers and unknown names become an "error:" line, and the next
			// line still runs. Other exceptions are not caught.
			try
			{
				Command(w, output);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				output.AppendLine("error: " + e.Message);
			}
		}
		return output.ToString();
	}

	void Command(string[] w, StringBuilder output)
	{
		switch (w[0])
		{
		case "click":
			// The index is -1 when none is given.
			Click(w[1], w.Length > 2 ? int.Parse(w[2]) : -1);
			Frames(Frame);
			break;
		case "hold":
			// The keys are held for the given time, then every key is let go.
			Engine.Hold(Keys(w[1]));
			Frames(Number(w[2]));
			Engine.Hold();
			break;
		case "press":
			Engine.Hold(Keys(w[1]));
			Frames(Frame);
			Engine.Hold();
			break;
		case "wait":
			Frames(Number(w[1]));
			break;
		case "spawn":
			Engine.Build(() => Spawn(w[1], new Vector3(Number(w[2]), Number(w[3]), Number(w[4]))));
			break;
		case "show":
			Show(output);
			break;
		default:
			throw new ArgumentException("unknown command " + w[0]);
		}
	}

	/// <summary>
	/// Invariant culture, so "1.5" reads the same in every locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// "a+d" gives A and D, with case ignored.
	/// </summary>
	static KeyCode[] Keys(string s) { return s.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray(); }

	static void Frames(float seconds)
	{
		// Always at least one step: 0.01 s gives 1, 0.5 s gives 30, and 0 or less gives 1.
		for (int i = Math.Max(1, (int)Math.Round(seconds / Frame)); i > 0; i--)
			Engine.Step(Frame);
	}

	static void Click(string what, int index)
	{
		LoadScene load = Engine.Find<LoadScene>();
		switch (what)
		{
		case "start":
			Engine.Find<StartCon>()?.GameStart();
			break;
		case "level":
			BtnSetImg select = Engine.Find<BtnSetImg>();
			// An index outside the buttons, or a button that is not interactable, does nothing.
			if (select && index >= 0 && index < select.transform.childCount && select.transform.GetChild(index).GetComponent<Button>().interactable)
				load.LoadGame(index);
			break;
		case "scene":
			load?.LoadScn(index);
			break;
		case "reload":
			load?.LoadScn();
			break;
		case "pause":
			load?.Pause();
			break;
		case "resume":
			load?.Resume();
			break;
		case "restart":
			Engine.Find<SceneCon>()?.Restart();
			break;
		default:
			throw new ArgumentException("unknown button " + what);
		}
	}

	// The scene, then each active object: position, animator states and the game scripts' public fields.
	static void Show(StringBuilder o)
	{
		o.AppendLine($"scene {Application.loadedLevel}, timeScale {Time.timeScale}, isGameOver {LoadScene.isGameOver}, GotLv {PlayerPrefs.GetInt("GotLv")}");
		foreach (GameObject go in Engine.Objects)
		{
			o.Append($"  {go.name} {go.transform.position}");
			Animator anim = go.GetComponent<Animator>();
			// Stops at once when the object has no Animator.
			for (int i = 0; anim && i < anim.layerCount; i++)
				o.Append(" " + anim.GetCurrentAnimatorStateInfo(i));
			foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
				if (script.GetType().Assembly == typeof(CharaCon).Assembly)
				{
					o.Append(" " + script.GetType().Name + ":");
					foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
						if (f.FieldType == typeof(bool) || f.FieldType == typeof(int) || f.FieldType == typeof(float))
							o.Append($" {f.Name}={f.GetValue(script)}");
				}
			o.AppendLine();
		}
	}
}
