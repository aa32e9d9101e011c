/*
 * Exercises game rules through scripted levels. Each test builds a level from a text script of
 * commands, advances play with Run or Until, then asserts on hero position, hearts, scene objects
 * or saved prefs.
 */
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class Rules : Play
{
	[Fact]
	public void NoJumpInTheAirAndNoWalkAfterGameOver()
	{
		Level("press X\nwait 0.2\npress X");
		float top = 0f;
		// The second press comes while the hero is airborne, so a peak height between 1.5 and 2 is
		// taken as a single jump.
		Until(() => { top = System.Math.Max(top, HeroAt.y); return HeroAt.y == 0f; });
		Assert.InRange(top, 1.5f, 2f);
		// Game over is forced directly, so holding right must leave x at 0.
		LoadScene.isGameOver = true;
		Run("hold RightArrow 1");
		Assert.Equal(0f, HeroAt.x);
	}

	[Fact]
	public void DefenceDoesNotStopHitsFromTheSide()
	{
		Level("spawn wolf 3 0 0");
		// Holding Z while the wolf comes from the side still costs a heart, and the wolf's stars
		// stay hidden.
		Engine.Hold(KeyCode.Z);
		Assert.True(Until(() => Hearts == 2));
		Assert.False(Find<WolfData>().m_Stars.gameObject.activeSelf);
		Assert.Equal(Vector3.left, Hero.transform.forward);
	}

	[Fact]
	public void StandingOnAnEnemyKillsAtOnce()
	{
		Level("spawn zombie 2 0 -3\nwait 0.1");
		Hero.transform.position = Find<ZombData>().transform.position + Vector3.up * 1.2f;
		Run("wait 0.2");
		Assert.True(Hero.m_Death);
		Assert.Equal(0, Hearts);
	}

	[Fact]
	public void FruitHealsUpToFiveHearts()
	{
		Level("spawn fruit 1 0 0\nspawn fruit 2 0 0\nspawn fruit 3 0 0\nhold RightArrow 1.5");
		Assert.Equal(5, Hearts);
		Assert.Null(Find<Fruit>());
	}

	[Fact]
	public void ReplayingAnOldLevelKeepsProgress()
	{
		// A stored GotLv of 3 must not change after this level is finished.
		PlayerPrefs.SetInt("GotLv", 3);
		Level("spawn coin 0.5 0 0\nwait 0.5");
		Assert.True(LoadScene.isGameOver);
		Assert.Equal(3, PlayerPrefs.GetInt("GotLv"));
	}

	[Fact]
	public void ShipCanvasShowsAfterHeroDies()
	{
		Level("spawn ship -4 0 4\nhold RightArrow 3");
		Assert.True(Until(() => Hero.m_Death));
		// The canvas must be absent 0.7 s after death and present by 0.9 s.
		Run("wait 0.7");
		Assert.Null(Named("ShipCanvas"));
		Run("wait 0.2");
		Assert.NotNull(Named("ShipCanvas"));
	}

	[Fact]
	public void FireballIsGoneAfterItsTime()
	{
		Level("spawn dragon 0 2 12\nwait 0.1");
		Transform ball = Object.Instantiate(Find<DragonData>().m_Bullet, new Vector3(3f, 3f, 3f), Quaternion.identity);
		ball.GetComponent<FireBall>().m_MoveDir = Vector3.up;
		// The ball must still exist at 1.9 s and be destroyed by 2.1 s without leaving an
		// explosion.
		Run("wait 1.9");
		Assert.True(ball);
		Run("wait 0.2");
		Assert.False(ball);
		Assert.Null(Named("Explosion(Clone)"));
	}
}
