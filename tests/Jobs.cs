/*
 * Plays the example game through its host, one command string at a time, and checks the outcome
 * through the static Engine. xUnit makes a new Play instance, and so a new Host, for each test.
 * Tests may not run in parallel because they all read the same static state. Level reaches the
 * first playable level, Until steps frames until a condition holds, and each Jobs test checks one
 * behaviour through positions, hearts, animator states and named objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new run of the example's host for each test, and what the tests look at.
public abstract class Play
{
	protected Host m_Host = new Host();

	protected void Run(string commands) { m_Host.Run(commands); }
	protected static T Find<T>() where T : Component { return Engine.Find<T>(); }
	protected static CharaCon Hero => Find<CharaCon>();
	protected static Vector3 HeroAt => Hero.transform.position;
	protected static GameObject Named(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name); }
	/// <summary>
	/// The tests read the number of objects whose names start with Heart as the hero's remaining
	/// life.
	/// </summary>
	protected static int Hearts => Engine.Objects.Count(o => o.name.StartsWith("Heart"));
	protected static bool IsIn(Component c, string state, int layer = 0) { return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(layer).IsName(state); }

	protected void Level(string commands = "")
	{
		// Clicking the first level button loads scene index 2, as
		// LevelSelectLocksLevelsPastProgress shows. The half-second wait runs before the caller's
		// commands.
		Run("click start\nclick level 0\nwait 0.5\n" + commands);
	}

	// Runs frames until done, for at most the given seconds.
	protected bool Until(System.Func<bool> done, float seconds = 10f)
	{
		// Each pass runs one frame of 0.0167 s, so the default 10 seconds allows up to 600 frames.
		// done is checked once more after the loop, so a last frame that meets it still counts.
		for (int i = 0; i < seconds * 60f && !done(); i++)
			Run("wait 0.0167");
		return done();
	}

	protected static Button[] LevelButtons()
	{
		Transform select = Find<BtnSetImg>().transform;
		return Enumerable.Range(0, select.childCount).Select(i => select.GetChild(i).GetComponent<Button>()).ToArray();
	}

}

// One test a job of JOBS.md, each run through the example's host as the program runs it.
public class Jobs : Play
{
	[Fact]
	public void StartMenuLoadsLevelSelect()
	{
		Assert.Equal(0, Application.loadedLevel);
		Run("click start");
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Find<BtnSetImg>());
	}

	[Fact]
	public void LevelSelectLocksLevelsPastProgress()
	{
		Run("click start");
		// A fresh run has progress 1, so only the first of the three buttons is interactable and
		// the third shows the Lock sprite.
		Assert.Equal(1, PlayerPrefs.GetInt("GotLv"));
		Assert.Equal(new[] { true, false, false }, LevelButtons().Select(b => b.interactable));
		Assert.Equal("Lock", LevelButtons()[2].GetComponent<Image>().sprite.name);
		Run("click level 2");
		Assert.Equal(1, Application.loadedLevel);
		Run("click level 0");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void PauseResumeAndReload()
	{
		Level("click pause\nhold RightArrow 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(Vector3.zero, HeroAt);
		Run("click resume\nhold RightArrow 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(HeroAt.x > 2f);
		// The hero is past x 2 here, and a coin spawned at x 3 is expected to end the level within
		// 0.1 s.
		Run("spawn coin 3 0 0\nwait 0.1");
		Assert.True(LoadScene.isGameOver);
		Run("click reload");
		Assert.Equal(2, Application.loadedLevel);
		Assert.False(LoadScene.isGameOver);
		Assert.Equal(Vector3.zero, HeroAt);
		Run("spawn ship 4 0 4\nclick restart");
		Assert.Null(Find<SceneCon>());
		Run("click scene 1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void HeroWalksTurnsAndJumps()
	{
		Level("hold RightArrow 1");
		// One second of RightArrow puts the hero near x 3, facing +x, which gives a speed of about
		// 3 units a second.
		Assert.Equal(3f, HeroAt.x, 1);
		Assert.Equal(Vector3.right, Hero.transform.forward);
		Run("hold A+W 1");
		// A and W together still cover 3 units in a second, not 3 × √2 ≈ 4.24, so diagonal input
		// is no faster than a single key.
		Assert.Equal(3f, Vector3.Distance(HeroAt, new Vector3(3f, 0f, 0f)), 1);
		Run("press X\nwait 0.2");
		Assert.True(HeroAt.y > 1f);
		Assert.True(IsIn(Hero, "Base.Fall"));
		Run("wait 1");
		Assert.Equal(0f, HeroAt.y, 2);
		Assert.True(IsIn(Hero, "Base.Idle"));
	}

	[Fact]
	public void HeroAttackPutsOutTorchAndHurtsEnemy()
	{
		// After 0.1 s of walking the hero is near x 0.3, which puts the torch and the zombie at x
		// 1.2 just ahead of it when C attacks.
		Level("hold RightArrow 0.1\nspawn fire 1.2 0 0\nspawn zombie 1.2 0 0\npress C\nwait 0.4");
		Assert.False(Find<FireCon>().m_FireOn);
		Assert.Equal(3, Find<ZombData>().m_Life);
	}

	[Fact]
	public void DefenceBlocksFrontalBite()
	{
		Level("hold RightArrow 0.2\nspawn wolf 3 0 0\nhold Z 5");
		Assert.True(Hero.m_DefState);
		Assert.Equal(3, Hearts);
		// Blocking keeps all 3 hearts, but the hero is pushed back below x 0.5 from the roughly
		// 0.6 reached after 0.2 s of walking.
		Assert.True(HeroAt.x < 0.5f);
		Assert.True(IsIn(Find<WolfData>(), "Base.Dizzy"));
		Assert.True(Named("Stars").activeSelf);
		Run("wait 1");
		Assert.False(Hero.m_DefState);
	}

	[Fact]
	public void HeroIsHurtAndDies()
	{
		Level();
		Assert.Equal(3, Hearts);
		Run("spawn wolf 3 0 0");
		Assert.True(Until(() => Hearts == 2));
		Run("wait 0.1");
		// Input is blocked 0.1 s after the bite and free again by 0.6 s.
		Assert.True(Hero.m_StopInput);
		Run("wait 0.5");
		Assert.False(Hero.m_StopInput);
		Assert.True(Until(() => Hearts == 0));
		Assert.True(Hero.m_Death);
		Assert.True(LoadScene.isGameOver);
		Assert.NotNull(Named("FailUI"));
		Assert.NotNull(Named("DeathEffect(Clone)"));
	}

	[Fact]
	public void FruitHealsAndVanishes()
	{
		Level("spawn fruit 1 0 0\nspawn fruit 0 0 -4\nhold RightArrow 0.5");
		// Only the fruit at x 1 lies on the hero's path. It raises hearts from 3 to 4 and sets the
		// hero's AudioSource to its third clip.
		Assert.Equal(4, Hearts);
		Assert.Same(Hero.m_audios[2], Hero.GetComponent<AudioSource>().clip);
		Assert.Single(Find<Fruit>().gameObject.GetComponents<Fruit>());
		Run("wait 5");
		Assert.Null(Find<Fruit>());
	}

	[Fact]
	public void CameraFollowsFloorNotJump()
	{
		Level("hold RightArrow 1\nwait 1");
		Transform cam = Camera.main.transform;
		Assert.True(Vector3.Distance(new Vector3(HeroAt.x, 10f, 0f), cam.position) < 0.01f);
		Run("press X\nwait 0.2");
		Assert.Equal(10f, cam.position.y, 2);
		Run("spawn floor 8 -0.5 0\nhold RightArrow 1.7\nwait 1");
		// Standing on a floor 0.5 lower, the camera comes down to 9.5, whereas during the jump it
		// stayed at 10.
		Assert.Equal(9.5f, cam.position.y, 2);
		Run("hold RightArrow 1\nwait 2");
		Assert.True(Hero.m_Death);
		Vector3 last = cam.position;
		Hero.transform.position = new Vector3(-3f, 0f, 3f);
		Run("wait 0.5");
		Assert.Equal(last, cam.position);
	}

	[Fact]
	public void EnemyPatrolsChasesBitesAndGoesBack()
	{
		Level("spawn wolf 0 0 -6\nwait 1");
		Transform wolf = Find<WolfData>().transform;
		Vector3 start = wolf.position;
		Run("wait 1");
		Assert.True(IsIn(wolf, "Base.Patrol"));
		Assert.NotEqual(start, wolf.position);
		Run("hold DownArrow 0.5");
		Assert.True(Until(() => Hearts == 2));
		Hero.transform.position = HeroAt + Vector3.up;
		// After the hero is lifted onto a floor at y 1, the wolf is expected back in Patrol within
		// 3 s.
		Run("spawn floor 0 1 -1.5\nwait 3");
		Assert.True(IsIn(wolf, "Base.Patrol"));
	}

	[Fact]
	public void WolfDiesAfterFiveHitsAndFallsOffTheFloor()
	{
		// The wolf at x 1 is killed by five direct GetDamage calls. The wolf at (5, 0, 7) is
		// expected to fall off the floor and be gone within 2 s. Assert.False on these objects
		// depends on a destroyed Unity object converting to false.
		Level("spawn wolf 1 0 0\nspawn wolf 5 0 7");
		WolfData[] wolves = Engine.Objects.Select(o => o.GetComponent<WolfData>()).Where(w => w).ToArray();
		for (int i = 0; i < 5; i++)
			wolves[0].GetDamage(HeroAt);
		Run("wait 0.2");
		Assert.False(wolves[0]);
		Assert.NotNull(Named("DeathEffect(Clone)"));
		Run("wait 2");
		Assert.False(wolves[1]);
	}

	[Fact]
	public void ZombieBitesAndDiesAfterFourHits()
	{
		Level("hold RightArrow 0.2\nspawn zombie 3 0 0\nhold Z 4");
		// Unlike the wolf's bite, the zombie's bite costs a heart even with Z held: 3 hearts drop
		// to 2.
		Assert.Equal(2, Hearts);
		ZombData zombie = Find<ZombData>();
		for (int i = 0; i < 4; i++)
			zombie.GetDamage(HeroAt);
		Run("wait 0.1");
		Assert.False(zombie);
	}

	[Fact]
	public void GhostFadesBitesAndDiesByAttackOrTorch()
	{
		Level("spawn ghost 0 0 3");
		Material look = Find<GhostData>().GetComponent<SkinnedMeshRenderer>().material;
		float least = 1f, most = 0f;
		for (int i = 0; i < 120; i++)
		{
			Run("wait 0.0167");
			least = System.Math.Min(least, look.color.a);
			most = System.Math.Max(most, look.color.a);
		}
		// Over 120 frames, about 2 s, the ghost's alpha is expected to sweep the full range from 0
		// to 0.8.
		Assert.Equal(0f, least, 2);
		Assert.Equal(0.8f, most, 2);
		Assert.True(Until(() => Hearts < 3));
		Run("wait 0.55\npress C\nwait 0.5");
		Assert.Null(Find<GhostData>());
		// A ghost 0.5 from a torch dies within 0.1 s without any attack and leaves a coin behind.
		Run("spawn ghost -3 0 -4\nspawn fire -3.5 0 -4\nwait 0.1");
		Assert.Null(Find<GhostData>());
		Assert.NotNull(Find<CoinRotat>());
	}

	[Fact]
	public void DragonSinksShootsAndDies()
	{
		Level("spawn dragon 0 4 3\nwait 1");
		DragonData dragon = Find<DragonData>();
		Assert.True(dragon.transform.position.y < 4f);
		Assert.True(Until(() => Hearts < 3));
		// The dragon sinks from y 4 and is expected to sit at 2 by the time it has hurt the hero.
		Assert.Equal(2f, dragon.transform.position.y, 2);
		for (int i = 0; i < 4; i++)
			dragon.GetDamage(HeroAt);
		Run("wait 0.1");
		Assert.False(dragon);
		Assert.NotNull(Find<CoinRotat>());
	}

	[Fact]
	public void FireballCostsOneHeartThroughDefenceAndLightsTorch()
	{
		Level("spawn dragon 0 2 4");
		Engine.Hold(KeyCode.Z);
		// Z stays held through Until's frames, and defence is up, yet the fireball still costs one
		// heart.
		Assert.True(Until(() => Hearts < 3));
		Assert.True(Hero.m_DefState);
		Assert.Equal(2, Hearts);
		Assert.NotNull(Named("Explosion(Clone)"));
		Engine.Hold();
		Run("spawn fire 0 0 1.5");
		FireCon torch = Find<FireCon>();
		torch.FireOff();
		// A fireball relights the torch that was put out, and the hero's hearts stay at 2.
		Assert.True(Until(() => torch.m_FireOn));
		Assert.Equal(2, Hearts);
		Assert.True(Until(() => Named("Explosion(Clone)") == null && Named("FireBall(Clone)") == null, 2f));
	}

	[Fact]
	public void TorchFlagAndFlameGoTogether()
	{
		Level("spawn fire 3 0 3");
		FireCon torch = Find<FireCon>();
		torch.FireOff();
		Assert.False(torch.m_FireOn || torch.m_Fire.gameObject.activeSelf);
		torch.FireOn();
		Assert.True(torch.m_FireOn && torch.m_Fire.gameObject.activeSelf);
	}

	[Fact]
	public void PlateOpensDoorThatStaysOpenWhileHeroInDoorway()
	{
		Level("spawn door 0 0 1.5\nwait 0.5");
		Transform door = Find<Door0>().transform;
		Assert.Equal(-3f, door.position.y);
		Run("hold LeftArrow 1\nwait 0.5");
		Assert.Equal(0f, door.position.y);
		Run("hold RightArrow 1\nwait 0.5\nhold UpArrow 0.4\nwait 1");
		Assert.Equal(-3f, door.position.y);
		Run("hold UpArrow 0.5\nwait 0.5");
		Assert.Equal(0f, door.position.y);
	}

	[Fact]
	public void LiftMovesOnlyWhileBothSwitchesArePressed()
	{
		Level("spawn lift 3 0 3\nspawn crate 1 0 0\nwait 1");
		Transform lift = Find<Board1>().transform;
		Assert.Equal(0f, lift.position.y);
		Run("spawn crate 5 0 0\nwait 1");
		// After the second crate appears, the lift rises about 1 unit a second: 1 after 1 s, and
		// 2.5 after 2.5 s.
		Assert.Equal(1f, lift.position.y, 1);
		Run("wait 1.5");
		Assert.Equal(2.5f, lift.position.y, 1);
		Run("wait 6.5");
		Assert.Equal(-4f, lift.position.y, 1);
	}

	[Fact]
	public void LogShuttlesAndCarriesHero()
	{
		Level("spawn log 0.5 0 0\nwait 2");
		Assert.Equal(2.5f, Find<WoodMove>().transform.position.x, 1);
		// In 2 s the log moves 2 units, from 0.5 to 2.5, and the hero riding it moves the same 2.
		Assert.Equal(2f, HeroAt.x, 1);
		Run("wait 4");
		Assert.Equal(2.5f, Find<WoodMove>().transform.position.x, 1);
	}

	[Fact]
	public void SpawnerMakesWolvesInTurn()
	{
		Level("spawn spawner 3 0 -5\nwait 3");
		Assert.Single(Engine.Objects, o => o.GetComponent<WolfData>());
		Run("wait 3");
		Assert.Equal(2, Engine.Objects.Count(o => o.GetComponent<WolfData>()));
	}

	[Fact]
	public void CoinEndsLevelAndUnlocksNext()
	{
		Level("spawn coin -3 0 -5\nspawn wolf -3 0 -5\nwait 0.5");
		Transform coin = Find<CoinRotat>().transform;
		Assert.NotEqual(Vector3.forward, coin.forward);
		Assert.False(LoadScene.isGameOver);
		coin.position = Vector3.zero;
		Run("wait 0.1");
		Assert.False(coin);
		Assert.True(LoadScene.isGameOver);
		Assert.NotNull(Named("SuccessUI"));
		// Finishing level 0 raises progress from 1 to 2, which unlocks the second button.
		Assert.Equal(2, PlayerPrefs.GetInt("GotLv"));
		Run("click scene 1");
		Assert.Equal(new[] { true, true, false }, LevelButtons().Select(b => b.interactable));
	}

	[Fact]
	public void SpaceshipBoardsHeroFliesAndShowsCanvas()
	{
		Level("spawn ship 0 0 2\nhold UpArrow 0.5");
		Spaceship ship = Find<Spaceship>();
		Assert.True(ship.m_Leave);
		Assert.Equal(-1000f, HeroAt.y);
		Assert.True(Until(() => ship.m_GameOver));
		Assert.Equal(Vector3.back, ship.transform.forward);
		Assert.Equal(17f, ship.transform.position.z, 2);
		Assert.Null(Named("ShipCanvas"));
		Run("wait 0.85");
		// The canvas appears within 0.85 s after m_GameOver is set.
		Assert.NotNull(Named("ShipCanvas"));
	}

	[Fact]
	public void EffectsEndAndTestMoveMoves()
	{
		Level("spawn testmove 0 0 3\nwait 1");
		Assert.Equal(6.5f, Find<TestMove>().transform.position.z, 1);
		Transform effect = Object.Instantiate(Hero.m_DeathEff, Vector3.zero, Quaternion.identity);
		Transform kept = Object.Instantiate(Hero.m_DeathEff, Vector3.zero, Quaternion.identity);
		// With OnlyDeactivate set, this effect is only hidden after 1.6 s, while the other one is
		// destroyed.
		kept.GetComponent<MonsterDeath>().OnlyDeactivate = true;
		Run("wait 1.6");
		Assert.False(effect);
		Assert.True(kept && !kept.gameObject.activeSelf);
	}
}
