// The editor's part: builds the scenes, starts them, runs frames and presses the buttons.
using UnityEngine;
using UnityEngine.UI;
using static System.Console;

public static class Program
{
	/// <summary>
	/// Makes a new GameObject and attaches one T to it; the GameObject constructor has already
	/// added the object to GameObject.scene and given it a Transform.
	/// </summary>
	static T Add<T>() where T : Component, new() => new GameObject().AddComponent<T>();

	/// <summary>
	/// Removes the object from GameObject.scene, so it gets no Update and scene searches skip it.
	/// It keeps its components, so Object.Instantiate can still clone it and put the copy into the
	/// scene.
	/// </summary>
	static Transform Prefab(Component c)
	{
		GameObject.scene.Remove(c.gameObject);
		return c.transform;
	}

	public static Store StoreScene()
	{
		var store = Add<Store>();
		store.container = new GameObject().transform;
		// Three car objects, matched by index to the three names in carNames and, through buyIds,
		// to the achievement ids.
		store.cars = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			store.cars[i] = Add<Renderer>().transform;
			store.cars[i].gameObject.AddComponent<Animation>();
		}
		store.dist = 5;
		store.buyButton = new GameObject();
		store.playButton = new GameObject();
		store.priceText = Add<Text>();
		store.carName = Add<Text>();
		store.carNames = new[] { "Taxi", "Jeep", "Bus" };
		store.grayscale = Shader.Find("Grayscale");
		store.purchaseSound = Add<AudioSource>();
		store.swipeSound = Add<AudioSource>();
		store.achievements = Add<AchievementController>();
		store.achievements.buyIds = store.carNames;
		// Start is sent by hand once every field is set, because creating objects never calls it.
		// The message reaches each component on the store's object.
		store.gameObject.SendMessage("Start");
		return store;
	}

	public static MultiplayerController GameScene()
	{
		var game = Add<MultiplayerController>();
		game.gameObject.AddComponent<NetworkView>();
		// Controller goes on the same object because its Start finds MultiplayerController on its
		// own object through GetComponent.
		var controller = game.controller = game.gameObject.AddComponent<Controller>();
		controller.cars = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			var car = Add<Player>();
			// The template's sound starts off, and Instantiate copies that flag, so "sound True"
			// in Show means it was switched on for the spawned car.
			car.gameObject.AddComponent<AudioSource>().enabled = false;
			controller.cars[i] = Prefab(car);
		}
		controller.sscamera = Prefab(Add<Camera>());
		game.waitingPanel = new GameObject();
		game.panel = new GameObject();
		game.message = Add<Text>();
		game.you = Add<Text>();
		game.enemy = Add<Text>();
		game.against = Add<Text>();
		game.gameObject.SendMessage("Start");
		return game;
	}

	public static TramSpawner Trams()
	{
		var spawner = Add<TramSpawner>();
		spawner.transform.position = new(10, 0, 20);
		// The tag is copied along with the clone, so the spawned trams can be counted by tag. The
		// template itself is out of the scene and is never counted.
		spawner.tram = Prefab(new GameObject { tag = "Tram" }.transform);
		spawner.gameObject.SendMessage("Start");
		return spawner;
	}

	public static UIBolt Bolt()
	{
		var bolt = Add<UIBolt>();
		bolt.gameObject.AddComponent<Animation>();
		// The parent holds the AudioSource that Main and BoltTimings check after the bolt has run.
		bolt.transform.parent = Add<AudioSource>().transform;
		bolt.gameObject.SendMessage("Start");
		return bolt;
	}

	public static void Swipe(float by)
	{
		// A swipe takes two 0.1 s frames: a touch begins at x 300 and ends at 300 + by, for
		// example 150 when by is -150. The list is then emptied so later frames see no touch.
		Input.touches = new[] { new Touch(TouchPhase.Began, new(300, 0)) };
		Object.Step(0.1f);
		Input.touches = new[] { new Touch(TouchPhase.Ended, new(300 + by, 0)) };
		Object.Step(0.1f);
		Input.touches = [];
	}

	public static void Run(float seconds)
	{
		// Steps 0.1 s frames until the clock passes the end, so Run(2) is about 20 frames. Float
		// rounding can leave Time.time just short of the end and add one more frame.
		for (float end = Time.time + seconds; Time.time < end;)
			Object.Step(0.1f);
	}

	/// <summary>
	/// Adding 0 turns a rounded -0 into 0, so the row never prints as -0. A typical result is
	/// "Jeep, buy 500 at x -46, coins 0, chosen 0, row x -5".
	/// </summary>
	public static string Show(Store store) => $"{store.carName.text}, {(store.buyButton.activeSelf ? $"buy {store.priceText.text} at x {store.priceText.rectTransform.anchoredPosition.x}" : "play")}, coins {Data.s.coins}, chosen {Data.s.selected}, row x {System.MathF.Round(store.container.localPosition.x, 1) + 0}";

	public static string Show(MultiplayerController game)
	{
		// Reads the static followed car, so this throws if no scene has set CameraFollow.player
		// yet.
		var player = CameraFollow.player.GetComponent<Player>();
		return $"Car x {player.transform.position.x}, lane {player.lane}, moves {player.canMove}, sound {player.GetComponent<AudioSource>().enabled}, waiting {game.waitingPanel.activeSelf}";
	}

	public static void Race(MultiplayerController game)
	{
		// Acts out the remote side: a rival car tagged MultiplayerCar at z 42.7, the connect and
		// name messages, then our car moved to z 57.9. MatchEnd expects these distances to show as
		// 42m and 57m.
		new GameObject { tag = "MultiplayerCar" }.transform.position = new(-3.55f, 0, 42.7f);
		game.gameObject.SendMessage("OnPlayerConnected");
		game.gameObject.SendMessage("EnemyName", "Rival");
		CameraFollow.player.position = new(3.55f, 0, 57.9f);
	}

	public static void Main()
	{
		var store = StoreScene();
		Swipe(-150);
		Run(2);
		// With 0 coins, buying the 500-coin Jeep is expected to fail; after coins are set to 600,
		// the second purchase leaves 100.
		store.Buy();
		WriteLine(Show(store));
		Data.s.coins = 600;
		store.Buy();
		WriteLine(Show(store));
		Swipe(150);
		Run(2);
		WriteLine(Show(store));

		// Empties the scene list, so the store objects stop getting Update before the game scene
		// is built.
		Application.LoadLevel("Game");
		var game = GameScene();
		game.Play();
		WriteLine(Show(game));
		Race(game);
		WriteLine(Show(game));
		// Only the first result is expected to stay, as the MatchEnd test checks.
		game.MultiplayerEnd(true);
		game.MultiplayerEnd(false);
		WriteLine($"{game.against.text}: {game.message.text} {game.you.text}, {game.enemy.text}");
		game.gameObject.SendMessage("OnPlayerDisconnected");
		game.LeaveMulti();
		WriteLine($"Left: multiplayer {Player.multiplayer}");
		// Builds a fresh scene for ReloadPlay. The next GameScene's Controller.Start then calls
		// Play once if Controller.multiplayerReload is set, and clears the flag.
		GameScene().ReloadPlay();
		WriteLine(Show(GameScene()));

		var spawner = Trams();
		// Thirty seconds of frames give the spawner time to place trams, which are then counted by
		// tag.
		Run(30);
		WriteLine($"Trams from x {spawner.transform.position.x}: {GameObject.scene.FindAll(g => g.tag == "Tram").Count} in 30 s");
		var bolt = Bolt();
		Run(5);
		WriteLine($"Bolt sound {bolt.transform.parent.GetComponent<AudioSource>().isPlaying}, gone {!GameObject.scene.Contains(bolt.gameObject)}");
	}
}
