/*
 * Boss fight tests for the Doorkeeper and the spider. Each test starts the level, moves the boy,
 * runs frames with inputs held, and then checks animations, posted sound events, colliders, web
 * objects and the girl's mood. Swing, StartFight and Count are the steps the tests share. Every
 * test ends by asserting that the host recorded no exceptions.
 */
using UnityEngine;
using Xunit;

public class BossTests : Fight
{
	// Aggressive when the boy comes, two sword hits kill it, the door opens.
	[Fact]
	public void TheDoorkeeperHurtTwiceByTheSwordDiesAndOpensTheDoor()
	{
		Start();
		GameObject doorkeeper = GameObject.Find("Doorkeeper");
		// Putting the boy at x 52 is enough for the Doorkeeper to turn aggressive before he walks
		// the 55 frames up to it.
		PlaceBoy(52f);
		Assert.True(doorkeeper.animation.IsPlaying("e_doorkeeper_aggro"));
		Assert.True(Posted("SFX_Enemy_Doorkeeper_Aggro"));
		Frames(55, "Right");

		Swing();
		Assert.True(doorkeeper.animation.IsPlaying("e_doorkeeper_hurt"));
		// The 50 frames let the first hit's unhurtable time pass, so the second swing counts.
		Frames(50);
		Swing();
		Assert.True(Posted("SFX_Enemy_Doorkeeper_Death"));
		// The door's collider is still on in the frame the death sound posts and is off 100 frames
		// later (352), when the Doorkeeper is destroyed; == null is Unity's test for a destroyed
		// object.
		Assert.True(GameObject.Find("coll_door").collider.enabled);
		Frames(100);

		Assert.True(doorkeeper == null);
		Assert.False(GameObject.Find("coll_door").collider.enabled);
		Assert.NotNull(GameObject.Find("fx_doorkeeper_die(Clone)"));
		Frames(50, "Right");
		// Past x 62 the boy has walked through where the door was.
		Assert.True(Boy.transform.position.x > 62f);
		Assert.Empty(Host.Exceptions);
	}

	// A hit while invincible does not count, touching it hurts the boy not it, leaving calms it.
	[Fact]
	public void TheDoorkeeperIgnoresAHitWhileInvincibleHurtsTheBoyAndCalmsDownWhenHeLeaves()
	{
		Start();
		GameObject doorkeeper = GameObject.Find("Doorkeeper");
		PlaceBoy(52f);
		Frames(55, "Right");
		Swing();
		// The second swing falls inside the first hit's unhurtable time, so 372 expects exactly
		// one hurt sound.
		Swing();
		// Walking on into the Doorkeeper hurts the boy, which 375 sees as the girl's grumpy mood.
		Frames(30, "Right");
		Frames(150);

		Assert.Equal(1, Count("SFX_Enemy_Doorkeeper_Hurt"));
		Assert.NotNull(GameObject.Find("Doorkeeper"));
		Assert.True(GameObject.Find("coll_door").collider.enabled);
		Assert.IsType<StateBalloonMoodGrumpy>(Girl.CurrentJoyState);

		Frames(120, "Left");
		Assert.True(doorkeeper.animation.IsPlaying("e_doorkeeper_idle"));
		Assert.True(Posted("SFX_Enemy_Doorkeeper_Idle"));
		Assert.Empty(Host.Exceptions);
	}

	// Webs cut (not while invincible), attack, death, win talk once she is held, music fade.
	[Fact]
	public void TheSpiderFightEndsWithHerDeathTheWinTalkAndTheMusicFade()
	{
		Start();
		SpiderController spider = StartFight();
		GameObject spiderWoman = GameObject.FindGameObjectWithTag(GlobalNames.TAG_SPIDERWOMAN);
		Fabric.AudioComponent happy = GameObject.Find(GlobalNames.AUDIO_THEME_HAPPY).GetComponent<Fabric.AudioComponent>();
		Assert.True(spider.animation.IsPlaying("e_puppet_aggro"));

		Swing();
		// The second swing lands while the first cut keeps her unhurtable, so web 2 is not cut
		// yet.
		Swing();
		Assert.True(Posted("SFX_Enemy_SpiderWeb_1"));
		Assert.False(Posted("SFX_Enemy_SpiderWeb_2"));
		Frames(130);
		Assert.False(spider.custom_web_A.active);
		Assert.True(spider.custom_web_B.active);
		// After the cut she has come down to minHeight, within one decimal.
		Assert.Equal(spider.minHeight, spider.transform.position.y, 1);

		// The boy is put back under her before each cut.
		PlaceBoy(79.5f);
		Swing();
		Assert.True(Posted("SFX_Enemy_SpiderWeb_2"));
		Frames(150);
		Assert.True(spider.custom_web_C.active);

		PlaceBoy(79.5f);
		Frames(1, "Attack");
		Frames(59);
		Assert.True(Posted("SFX_Enemy_SpiderWeb_3"));
		Assert.True(Posted("SFX_Enemy_Spider_Death"));
		Assert.True(spider.custom_web_D.active);
		Assert.Equal(spider.maxHeight, spider.transform.position.y, 1);
		Assert.True(spiderWoman.animation.IsPlaying("e_spider_death"));
		// Until the girl is held again there is no dialogue and no neutral theme, so the win talk
		// waits for 420.
		Assert.False(PlayerController.HasGirl);
		Assert.False(God.GOD.DialogueManager.dialoguePlane.active);
		Assert.False(Posted(GlobalNames.AUDIO_THEME_NEUTRAL));

		Frames(1, "GirlInteraction");
		Frames(30);
		Assert.True(PlayerController.HasGirl);
		Assert.True(God.GOD.DialogueManager.dialoguePlane.active);
		Assert.True(Posted(GlobalNames.AUDIO_VOICE));
		Assert.True(Girl.AnimationBlend.animation.IsPlaying("ga_girl_talk"));
		Assert.True(Posted(GlobalNames.AUDIO_THEME_NEUTRAL));
		Frames(60);
		// Sixty frames later the happy theme gets a StopSound post, its Volume is 1 and the
		// neutral theme is current.
		Assert.True(Posted(GlobalNames.AUDIO_THEME_HAPPY, Fabric.EventAction.StopSound));
		Assert.Equal(1f, happy.Volume);
		Assert.Equal(GlobalNames.AUDIO_THEME_NEUTRAL, GlobalParameters.CurrentPlayingTheme);
		Assert.Empty(Host.Exceptions);
	}

	// She stays over her arena; after a web is cut she comes down on the boy standing under her.
	[Fact]
	public void TheSpiderAttacksFromOverHerArena()
	{
		Start();
		SpiderController spider = StartFight();
		Vector3 arena = spider.transform.position;
		Swing();
		Assert.Equal(arena.x, spider.transform.position.x, 1);
		Frames(45, "Right");
		Frames(120);

		Assert.Equal(arena.x, spider.transform.position.x, 1);
		// Standing under her, the boy has been pushed more than 1 left of the arena while her x
		// has not moved.
		Assert.True(Boy.transform.position.x < arena.x - 1f);
		Assert.IsType<StateBalloonMoodGrumpy>(Girl.CurrentJoyState);
		Assert.Empty(Host.Exceptions);
	}

	// The boy dies while a cut web keeps her unhurtable; after his respawn she starts again from the first web.
	[Fact]
	public void ARespawnWhileSheIsUnhurtableStartsTheWebsAgain()
	{
		Start();
		SpiderController spider = StartFight();
		Swing();
		// Thorns at the boy's own x kill him; he counts as respawned once he is back left of x 1.
		AddThorns(Boy.transform.position.x);
		FramesUntil(() => Boy.transform.position.x < 1f);
		// The thorns go before the next frames, or he would die on them again.
		Object.Destroy(GameObject.Find("DeathZone_Added"));
		Frames(200);
		Assert.Equal(0, spider.currentWeb);

		PlaceBoy(79.5f);
		Swing();
		Frames(150);
		Assert.False(spider.custom_web_A.active);
		Assert.True(spider.custom_web_B.active);
		Assert.False(spider.custom_web_C.active);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// One attack frame and 14 more; if the girl is floating, she is also caught, which makes 20
	/// frames in all.
	/// </summary>
	static void Swing()
	{
		Frames(1, "Attack");
		Frames(14);
		if (Girl.CurrentMovementState is StateBalloonFloat)
		{
			Frames(1, "GirlInteraction");
			Frames(4);
		}
	}

	static SpiderController StartFight()
	{
		PlaceBoy(79.5f);
		SpiderController spider = GameObject.FindGameObjectWithTag(GlobalNames.TAG_SPIDER).GetComponent<SpiderController>();
		// The spider is put into StateSpiderGlobal by name, and one frame runs before the test
		// goes on.
		spider.ChangeStateByName("StateSpiderGlobal", true);
		Frames(1);
		return spider;
	}

	/// <summary>
	/// Only PlaySound posts count, so a stop of the same event does not add to the number.
	/// </summary>
	static int Count(string eventName)
	{
		return Fabric.EventManager.Instance.Posted.FindAll(p => p.eventName == eventName && p.action == Fabric.EventAction.PlaySound).Count;
	}
}
