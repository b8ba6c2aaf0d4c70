/*
 * xUnit tests that build scenes through Program, run frames and check Show lines, saved data and
 * console output. The constructor resets the statics the scenes share: the scene list, master
 * server hosts, network flags and Data.s. It also sends console output into log, so tests can
 * check printed RPC, network and social lines. Time.time is never reset, so timing tests measure
 * from whatever time the clock already shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

public class GameTests
{
	System.IO.StringWriter log = new();

	public GameTests()
	{
		GameObject.scene.Clear();
		MasterServer.hosts.Clear();
		Network.Disconnect();
		Data.s = new Data();
		System.Console.SetOut(log);
	}

	static MultiplayerController Host()
	{
		var game = GameScene();
		game.Play();
		return game;
	}

	[Fact]
	public void StoreBrowsing()
	{
		// Makes the bus free, so reaching it shows "play" without a purchase.
		Data.s.cars[2].price = 0;
		var store = StoreScene();
		// After these two swipes the Jeep (index 1) is shown, so only one of them is expected to
		// move the row.
		Swipe(-50);
		Swipe(-150);
		Run(2);
		Assert.Equal("Jeep, buy 500 at x -46, coins 0, chosen 0, row x -5", Show(store));
		// The Jeep is not bought yet, so it is drawn with the grayscale shader.
		Assert.Equal("Grayscale", store.cars[1].GetComponent<Renderer>().material.shader.name);
		Swipe(-150);
		Swipe(-150);
		Assert.StartsWith("Bus, play, coins 0, chosen 2", Show(store));
		// Three swipes back from the Bus end on the Taxi, so the row is expected to stop at the
		// first car; if it wrapped around, three swipes from index 2 would land on the Bus again.
		for (int i = 0; i < 3; i++)
			Swipe(150);
		Assert.StartsWith("Taxi", Show(store));
	}

	[Fact]
	public void Buying()
	{
		var store = StoreScene();
		Swipe(-150);
		store.Buy();
		Assert.StartsWith("Jeep, buy 500 at x -46, coins 0", Show(store));
		Data.s.coins = 600;
		store.Buy();
		// Reloading from disk checks that Buy saved its result: 600 - 500 leaves 100 coins and car
		// 1 chosen.
		Data.s = Data.Load();
		Assert.StartsWith("Jeep, play, coins 100, chosen 1", Show(store));
		Assert.Equal((0, "OnBuy", true), (Data.s.cars[1].price, store.cars[1].GetComponent<Animation>().clip, store.purchaseSound.isPlaying));
		// The purchase is reported through Social with the car's name as its id.
		Assert.Contains("Jeep at 100", log.ToString());
	}

	[Fact]
	public void HostingUntilAnOpponentJoins()
	{
		var game = Host();
		// Before an opponent joins, the car is at x 3.55, cannot move and the waiting panel is
		// shown.
		Assert.Equal("Car x 3.55, lane 0, moves False, sound True, waiting True", Show(game));
		Assert.Equal((CameraFollow.player, false), (game.controller.sscam.transform.parent, game.controller.sscam.gameObject.activeSelf));
		Race(game);
		// Hosting is expected to open a server for 2 on port 25000 and to send the EnemyName RPC
		// twice.
		Assert.EndsWith("2 on port 25000\nRPC to Others: EnemyName(Player)\nRPC to Others: EnemyName(Player)\n", log.ToString());
		Assert.EndsWith("moves True, sound True, waiting False", Show(game));
		Assert.Equal("Playing against Rival", game.against.text);
	}

	[Fact]
	public void LeavingThenPlayingAgainJoinsTheListedHost()
	{
		var game = Host();
		game.gameObject.SendMessage("OnPlayerDisconnected");
		game.LeaveMulti();
		Assert.Contains("objects destroyed\nNetwork: RPCs removed", log.ToString());
		Assert.Equal((false, false, 0), (Network.isServer, Player.multiplayer, GameObject.scene.Count));
		Data.s.sound = false;
		GameScene().ReloadPlay();
		// Rejoining as a client puts the car at x -3.55, and its sound follows Data.s.sound being
		// false.
		Assert.Equal("Car x -3.55, lane -3.55, moves True, sound False, waiting False", Show(GameScene()));
		Assert.False(Controller.multiplayerReload);
	}

	[Theory]
	[InlineData(true, "Winner!", 0f)]
	[InlineData(false, "Loser!", 1f)]
	public void MatchEnd(bool won, string message, float red)
	{
		var game = Host();
		Race(game);
		game.MultiplayerEnd(won);
		game.MultiplayerEnd(!won);
		// 57.9 and 42.7 are expected to print as whole metres, 57m and 42m. Red is 0 after a win
		// and 1 after a loss.
		Assert.Equal((message, red, "Player 57m", "Rival 42m"), (game.message.text, game.message.color.r, game.you.text, game.enemy.text));
	}

	[Fact]
	public void TramTimings()
	{
		// Twenty spawners, whose timing varies. The runs add up to 0.8, 3.5, 7.5 and 14.5 s, and
		// by those times no trams, one per spawner, still one, and then two per spawner are
		// expected.
		var spawners = Enumerable.Range(0, 20).Select(i => Trams()).ToList();
		foreach (var (seconds, count) in new[] { (0.8f, 0), (2.7f, 20), (4f, 20), (7f, 40) })
		{
			Run(seconds);
			Assert.Equal(count, GameObject.scene.Count(g => g.tag == "Tram"));
		}
		// Spawners are expected to end up on both sides: x -10 facing 180 and x 10 facing 0.
		Assert.Equal(new[] { (-10f, 180f), (10f, 0f) }, spawners.Select(s => (s.transform.position.x, s.transform.rotation.eulerAngles.y)).Distinct().Order());
	}

	[Fact]
	public void BoltTimings()
	{
		var bolt = Bolt();
		float start = Time.time;
		// Checks every 0.1 s for up to 4 s until the animation starts, then for up to 3 s until
		// the bolt leaves the scene. It expects the start between 0.5 and 3.1 s and the removal
		// about 2 s after that.
		while (bolt.GetComponent<Animation>().clip == null && Time.time < start + 4)
			Run(0.1f);
		float played = Time.time;
		while (GameObject.scene.Contains(bolt.gameObject) && Time.time < played + 3)
			Run(0.1f);
		Assert.InRange(played - start, 0.5f, 3.1f);
		Assert.InRange(Time.time - played, 1.9f, 2.1f);
		Assert.True(bolt.transform.parent.GetComponent<AudioSource>().isPlaying);
	}
}
