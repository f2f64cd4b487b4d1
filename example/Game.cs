// Does the Unity player's part: builds the game's two scenes in code (with what the scene files
// would hold), runs the frames and turns typed commands into input, contacts and animation events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Seconds per simulated frame: "wait 1" runs 50 frames.
    /// </summary>
    public const float FrameTime = 0.02f;

    public static void Main()
    {
        Start("MainMenu");
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Do(line);
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// Engine.Start keeps Build as the scene builder, reloads saved prefs and clears Social.Active,
    /// then builds the first scene. Later loads, such as the one the Start button triggers, call
    /// Build again.
    /// </summary>
    public static void Start(string scene) => Engine.Start(Build, scene);

    public static void Do(string line)
    {
        // Words two and three are looked up as object names for every command, which gives null
        // for wait and click. Find sees only active scene objects, never prefabs.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject a = w.Length > 1 ? GameObject.Find(w[1]) : null;
        GameObject b = w.Length > 2 ? GameObject.Find(w[2]) : null;
        switch (w.FirstOrDefault())
        {
            // The frame count is rounded: "wait 0.2" runs 10 frames, "wait 3.1" runs 155, and
            // anything under 0.01 seconds runs none.
            case "wait" when w.Length == 2 && float.TryParse(w[1], out float seconds):
                for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
                    Engine.Frame(FrameTime);
                return;
            // The input lasts one frame, and that frame runs here so Update can see it. A touch
            // sets touchCount to 1 and no mouse click.
            case "click" or "touch" when w.Length == 3 && float.TryParse(w[1], out float x) && float.TryParse(w[2], out float y):
                Engine.Click(x, y, w[0] == "touch");
                Engine.Frame(FrameTime);
                return;
            // Calls the button's listeners without running a frame, so a listener that loads a
            // scene has rebuilt it before the command returns.
            case "press" when w.Length == 2 && a?.GetComponent<Button>() != null:
                a.GetComponent<Button>().onClick.Invoke();
                return;
            // Enemy counts only a collider named Player as the player. So "hit Enemy1(Clone)
            // Player" is a touch, while "hit Enemy1(Clone) Shot" is a shot.
            case "hit" when w.Length == 3 && a != null && b?.GetComponent<Collider2D>() != null:
                a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
                return;
            // Stands in for an animation event such as GameOver or Die; the method is called with
            // no argument.
            case "event" when w.Length == 3 && a != null:
                a.SendMessage(w[2]);
                return;
        }
        // Also reached when a known command's guard fails: a wrong word count, an unparsable
        // number, or a name that is not active in the scene.
        Console.WriteLine("unknown command or object: " + line);
    }

    public static string Status()
    {
        // Only MainScene has a player, so the menu's status leaves out hearts and enemies. Enemies
        // are counted by name, as in "2xEnemy1(Clone)", skipping destroyed ones. "shown" lists
        // buttons and clones that are not enemies; a Score popup adds "=" and the text of its
        // first Text.
        PlayerController player = GameObject.Find("Player")?.GetComponent<PlayerController>();
        return Engine.scene + ": score " + GameController.score
            + (player == null ? "" : ", hearts " + player.health + ", enemies: " + string.Join(" ", GameController.instance.spawnedEnemies.Where(e => e != null).GroupBy(e => e.name).Select(g => g.Count() + "x" + g.Key)))
            + ", music " + (Audio.instance.playMusic ? "on" : "off") + ", sound " + (Audio.instance.playSounds ? "on" : "off")
            + (Social.localUser.authenticated ? ", signed in" : ", not signed in")
            + "; shown: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Transform>()
                .Where(t => t.GetComponent<Button>() != null || t.name.EndsWith("(Clone)") && t.GetComponent<Enemy>() == null)
                .Select(t => t.name + (t.GetComponent<Score>() == null ? "" : "=" + t.gameObject.GetComponentsInChildren<Text>()[0].text)));
    }

    /// <summary>
    /// Shared objects come first, and MainMenu returns after adding its buttons. Engine.Load runs
    /// the Start methods only after Build returns, so every field set here is in place when they
    /// run.
    /// </summary>
    static void Build(string scene)
    {
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        Transform canvas = new GameObject("Canvas").transform;
        Audio audio = new GameObject("Audio").AddComponent<Audio>();
        audio.theme = Child("Theme", audio.transform).AddComponent<AudioSource>();
        audio.shootSound = Child("Shoot", audio.transform).AddComponent<AudioSource>();
        audio.damageSound = Child("Damage", audio.transform).AddComponent<AudioSource>();
        audio.boomSound = Child("Boom", audio.transform).AddComponent<AudioSource>();
        audio.loseSound = Child("Lose", audio.transform).AddComponent<AudioSource>();

        GameObject settingsButton = UI("SettingsButton", canvas);
        settingsButton.transform.position = new Vector3(400f, 220f, 0f);
        Settings settings = settingsButton.AddComponent<Settings>();
        // Settings clones these prefabs, so they appear as "SoundButton(Clone)" and
        // "MusicButton(Clone)". The icon child's Image holds the sprite that gets switched.
        settings.sound = TogglePrefab("SoundButton", "Sound");
        settings.music = TogglePrefab("MusicButton", "Music");
        settings.musicOn = new Sprite { name = "musicOn" };
        settings.musicOff = new Sprite { name = "musicOff" };
        settings.soundOn = new Sprite { name = "soundOn" };
        settings.soundOff = new Sprite { name = "soundOff" };
        settings.timeToTravel = 0.5f;
        settingsButton.AddComponent<Button>().onClick.AddListener(settings.CloseOpen);

        if (scene == "MainMenu")
        {
            MainMenuScript menu = new GameObject("MainMenu").AddComponent<MainMenuScript>();
            menu.leaderboard = Leaderboard.leaderboard_hobo_defence;
            ButtonObject("StartButton", canvas, menu.StartGame);
            ButtonObject("LeaderboardButton", canvas, menu.ShowLeaderBoard);
            return;
        }
        Text scoreText = UI("ScoreText", canvas).AddComponent<Text>();

        GameObject player = new GameObject("Player");
        PlayerController playerController = player.AddComponent<PlayerController>();
        playerController.hearts = new[] { "Heart1", "Heart2", "Heart3" }.Select(n => UI(n, canvas)).ToArray();
        foreach (GameObject heart in playerController.hearts)
            heart.AddComponent<Animator>();
        player.AddComponent<Animator>();
        player.AddComponent<Collider2D>();
        Child("Shot", player.transform).AddComponent<Collider2D>();

        GameController game = new GameObject("GameController").AddComponent<GameController>();
        // Speed and points rise from Enemy1 to Enemy4. The friend's 50 points are what a shot at
        // it costs.
        game.enemies = new List<GameObject> { Mob("Enemy1", 1f, 100, false), Mob("Enemy2", 1.5f, 150, false), Mob("Enemy3", 2f, 200, false), Mob("Enemy4", 2.5f, 500, false) };
        game.friendPrefab = Mob("Friend", 1f, 50, true);
        game.boomPrefab = Engine.Prefab(new GameObject("Boom"));
        GameObject popup = new GameObject("ScorePopup");
        popup.AddComponent<Score>();
        // GetComponentsInChildren visits the popup itself first, then Text before Shadow. So index
        // 0 is the Text child that Status and the tests read.
        Child("Text", popup.transform).AddComponent<Text>();
        Child("Shadow", popup.transform).AddComponent<Text>();
        game.scorePrefab = Engine.Prefab(popup);
        game.scoreText = new List<Text> { scoreText };
        game.restartButton = ButtonObject("RestartButton", canvas, game.Restart);
        // Inactive, so Find and Status miss this button until the game shows it.
        game.restartButton.SetActive(false);
        game.scoreButton = ButtonObject("ScoreButton", canvas, game.ShowLeaderBoard);
        game.scoreButton.SetActive(false);
        game.leaderboard = Leaderboard.leaderboard_hobo_defence;
        game.spawnFrequency = 0.05f;
        game.speedAcceleration = 0.5f;
        game.spawnedEnemies = new List<Enemy>();
    }

    static GameObject Child(string name, Transform parent)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent);
        return o;
    }

    /// <summary>
    /// AddComponent&lt;RectTransform&gt; replaces the plain Transform, so the parent goes on the
    /// new one. A parent set before that would stay on the replaced Transform.
    /// </summary>
    static GameObject UI(string name, Transform parent)
    {
        GameObject o = new GameObject(name);
        o.AddComponent<RectTransform>().SetParent(parent);
        return o;
    }

    static GameObject ButtonObject(string name, Transform parent, Action onClick)
    {
        GameObject o = UI(name, parent);
        o.AddComponent<Button>().onClick.AddListener(onClick);
        return o;
    }

    static GameObject TogglePrefab(string name, string icon)
    {
        GameObject o = UI(name, null);
        o.AddComponent<Button>();
        UI(icon, o.transform).AddComponent<Image>();
        return Engine.Prefab(o);
    }

    static GameObject Mob(string name, float speed, int points, bool friendly)
    {
        GameObject o = new GameObject(name);
        Enemy enemy = o.AddComponent<Enemy>();
        enemy.speed = speed;
        enemy.points = points;
        enemy.friendly = friendly;
        return Engine.Prefab(o);
    }
}
