// One test a job of ../shared/jobs.md, then the rules those jobs rest on. Each test starts the game
// afresh through the example's scenes, frames and commands; the scene is static, so one at a time.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Everything the game writes through Console and Debug.Log lands here, so Count can check what
    /// was logged.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // With the saved prefs file gone, each test starts from no saved choice. The game then
        // starts in the menu, as Main does.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Console.SetOut(log);
        Game.Start("MainMenu");
    }

    static void Do(params string[] lines) => Array.ForEach(lines, Game.Do);
    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// FindObjectsOfType sees only objects in the scene, so this picks a spawned mob, never a
    /// prefab.
    /// </summary>
    static Enemy Mob(bool friendly) => UnityEngine.Object.FindObjectsOfType<Enemy>().First(e => e.friendly == friendly);
    static string[] Popups => UnityEngine.Object.FindObjectsOfType<Score>().Select(s => s.gameObject.GetComponentsInChildren<Text>()[0].text).ToArray();
    static void Damage(int times) => Enumerable.Range(0, times).ToList().ForEach(i => Find("Player").SendMessage("ApplyDamage", 1));
    /// <summary>
    /// Counts occurrences: splitting "a b a" on "a" gives three parts, so two.
    /// </summary>
    int Count(string text) => log.ToString().Split(text).Length - 1;
    /// <summary>
    /// One second is 50 frames, more than the 0.5 seconds of timeToTravel that Build gives
    /// Settings.
    /// </summary>
    static void OpenSettings() => Do("press SettingsButton", "wait 1");

    [Fact]
    public void MainMenuActivatesPlayGamesAndSignsIn()
    {
        Assert.IsType<PlayGamesPlatform>(Social.Active);
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(1, Count("Login sucess"));
    }

    [Fact]
    public void StartButtonLoadsMainScene()
    {
        Do("press StartButton");
        Assert.Equal("MainScene", Engine.scene);
        Assert.NotNull(Find("GameController"));
    }

    [Fact]
    public void LeaderboardButtonsShowTheLeaderboard()
    {
        Do("press LeaderboardButton", "press StartButton", "event Player GameOver", "press ScoreButton");
        // Once from the menu's button and once from the ScoreButton shown after GameOver.
        Assert.Equal(2, Count("leaderboard LEADERBOARD_HOBO_DEFENCE_ID"));
    }

    [Fact]
    public void GameStartsWithAchievementsBackgroundMusicScoreAndSpawns()
    {
        // Set before the scene loads, so the test sees what starting does with a leftover score.
        // Both achievements are expected to be reported and the shown score to read 0.
        GameController.score = 70;
        Do("press StartButton");
        Assert.Equal(1, Count("ACHIEVEMENT_NEWBIE_ID: 100"));
        Assert.Equal(1, Count("ACHIEVEMENT_NOT_A_NEWBIE_ANYMORE_ID: 1"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("insideBG"));
        Assert.True(Audio.instance.theme.isPlaying);
        Assert.Equal("0", Find("ScoreText").GetComponent<Text>().text);
        Assert.Equal(2, GameController.instance.spawnedEnemies.Count);
    }

    [Fact]
    public void MobsSpawnOnTheEdgesFacingThePlayerUpToFifty()
    {
        Do("press StartButton");
        GameController game = GameController.instance;
        // 3000 frames are 60 seconds. Spawns sit on the camera's edges: half height is
        // orthographicSize 5, and half width is 5 × 960 / 540 = 80/9, about 8.889 units. Each mob
        // turns toward the player at the origin.
        for (int frame = 1; frame <= 3000; frame++)
        {
            int before = game.spawnedEnemies.Count;
            Engine.Frame(Game.FrameTime);
            foreach (Enemy e in game.spawnedEnemies.Skip(before))
            {
                Vector3 p = e.transform.position;
                Assert.True(Math.Abs(Math.Abs(p.x) - 80f / 9f) < 1e-3 || Math.Abs(Math.Abs(p.y) - 5f) < 1e-3);
                Assert.Equal(Quaternion.AngleAxis(Mathf.Atan2(-p.y, -p.x) * 57.29578f, Vector3.forward), e.transform.rotation);
                Assert.Contains(e.name, game.enemies.Append(game.friendPrefab).Select(o => o.name + "(Clone)"));
            }
            // At frame 1050, 21 seconds in, exactly two friendlies are expected.
            if (frame == 1050)
                Assert.Equal(2, game.spawnedEnemies.Count(e => e.friendly));
        }
        Assert.Equal(50, game.spawnedEnemies.Count);
        // At least one spawned enemy must be faster than the prefab it was cloned from.
        Assert.Contains(game.spawnedEnemies, e => !e.friendly && e.speed > game.enemies.First(o => o.name + "(Clone)" == e.name).GetComponent<Enemy>().speed);
        // With every tracked enemy destroyed, new ones must still appear within a second.
        game.spawnedEnemies.ForEach(e => UnityEngine.Object.Destroy(e.gameObject));
        Do("wait 1");
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Enemy>());
    }

    [Fact]
    public void WavesShiftAndSurvivorAchievementsComeWithTime()
    {
        // Waves are expected at 21, 61 and 121 seconds of play. The survivor achievements come
        // with waves 3 and 4, and Invincible only by 301 seconds.
        Do("press StartButton", "wait 21");
        Assert.Equal(2, GameController.instance.wave);
        Do("wait 40");
        Assert.Equal(3, GameController.instance.wave);
        Assert.Equal(1, Count("ACHIEVEMENT_SURVIVOR_ID: 100"));
        Do("wait 60");
        Assert.Equal(4, GameController.instance.wave);
        Assert.Equal(1, Count("ACHIEVEMENT_ULTIMATE_SURVIVOR_ID: 100"));
        Assert.Equal(0, Count("ACHIEVEMENT_INVINCIBLE_ID"));
        Do("wait 180");
        Assert.Equal(1, Count("ACHIEVEMENT_INVINCIBLE_ID: 100"));
    }

    [Fact]
    public void MobsComeForThePlayerAndTouchingCostsOrGivesAHeart()
    {
        Do("press StartButton");
        Enemy enemy = Mob(false), friend = Mob(true);
        float distance = enemy.transform.position.magnitude;
        Do("wait 1");
        // One second is 50 frames of speed × 0.02, so the mob has closed exactly speed units on
        // the player at the origin.
        Assert.Equal(distance - enemy.speed, enemy.transform.position.magnitude, 0.01);
        Do("hit " + enemy.name + " Player");
        Assert.Equal(2, PlayerController.instance.health);
        Do("hit " + friend.name + " Player");
        Assert.Equal(3, PlayerController.instance.health);
        // Both mobs destroyed themselves on touching the player, and a destroyed object compares
        // equal to null.
        Assert.True(enemy == null && friend == null);
    }

    [Fact]
    public void ClickOrTouchAimsAndShoots()
    {
        Do("press StartButton", "click 750 540");
        Transform player = Find("Player").transform;
        // The screen centre is (480, 270), so a click at (750, 540) lies 45° up and to the right.
        // A 45° turn about z has z = sin(22.5°) = sin(π/8).
        Assert.Equal(Math.Sin(Math.PI / 8), player.rotation.z, 0.001);
        Assert.Equal(1f, player.localScale.y);
        Assert.Equal(1, Count("Player: Attack"));
        Do("touch 210 270", "event Player ShootSound");
        // A touch at (210, 270) lies straight left, at 180°, giving z = sin(90°) = 1, and the
        // player is expected to be flipped with localScale.y -1.
        Assert.Equal(1f, player.rotation.z, 0.001);
        Assert.Equal(-1f, player.localScale.y);
        // Two aims give one Shoot sound: the sound comes from the ShootSound event, not from the
        // aim.
        Assert.Equal(1, Count("[sound] Shoot"));
    }

    [Fact]
    public void HitsScoreWithPopupsThatGoOnDie()
    {
        Do("press StartButton");
        Enemy enemy = Mob(false), friend = Mob(true);
        Do("hit " + enemy.name + " Shot", "hit " + friend.name + " Shot");
        // With three hearts the enemy's points are tripled, while the friend's are taken away
        // unmultiplied.
        Assert.Equal(3 * enemy.points - friend.points, GameController.score);
        Assert.Equal(new[] { "3x" + enemy.points, "-" + friend.points }, Popups);
        // Find returns the first active popup, so Die removes just one of the two.
        Do("event ScorePopup(Clone) Die");
        Assert.Single(Popups);
    }

    [Fact]
    public void BombAt5000HitsEveryTrackedEnemyAndGoesAfter3Seconds()
    {
        Do("press StartButton", "wait 3");
        // "wait 3" lets mobs spawn first. One enemy hit at three hearts adds at least 300, taking
        // 4900 past 5000.
        GameController.score = 4900;
        Do("hit " + Mob(false).name + " Shot");
        Assert.NotNull(Find("Boom(Clone)"));
        Assert.Equal(1, Count("[sound] Boom"));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Enemy>());
        // 3.1 seconds is 155 frames, just past the boom's 3 seconds.
        Do("wait 3.1");
        Assert.Null(Find("Boom(Clone)"));
    }

    [Fact]
    public void DamageKillsThePlayerAndGameOverReportsTheScore()
    {
        Do("press StartButton");
        // Scores first, so the leaderboard report at GameOver carries a nonzero score.
        Do("hit " + Mob(false).name + " Shot");
        Damage(3);
        Assert.Equal(0, PlayerController.instance.health);
        Assert.Equal(1, Count("Player: Destroy"));
        Do("event Player GameOver");
        Assert.NotNull(Find("RestartButton"));
        Assert.NotNull(Find("ScoreButton"));
        Assert.Equal(1, Count("[sound] Lose"));
        Assert.Equal(1, Count("LEADERBOARD_HOBO_DEFENCE_ID: " + GameController.score));
        Assert.Equal(1, Count("Update Score Success"));
    }

    [Fact]
    public void RestartStopsMusicShowsAnAdAndReloadsTheGame()
    {
        Do("press StartButton");
        Do("hit " + Mob(false).name + " Shot", "event Player GameOver");
        GameController old = GameController.instance;
        Do("press RestartButton");
        Assert.True(log.ToString().IndexOf("Theme stops") < log.ToString().IndexOf("[ad] shown"));
        Assert.Equal(0, GameController.score);
        Assert.NotSame(old, GameController.instance);
        Assert.Null(Find("RestartButton"));
    }

    [Fact]
    public void SettingsStartOnAndReadTheSavedChoiceOnTheNextStart()
    {
        // The prefs file was deleted, so this 1 is written by starting the menu, not read back.
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.True(Audio.instance.playMusic && Audio.instance.playSounds);
        OpenSettings();
        Do("press MusicButton(Clone)", "press SoundButton(Clone)");
        // Starting again reloads PlayerPrefs from the file, so the switched-off choice must have
        // been saved, not just kept in memory.
        Game.Start("MainMenu");
        Assert.False(Audio.instance.playMusic || Audio.instance.playSounds || Audio.instance.theme.isPlaying);
    }

    [Fact]
    public void SettingsButtonSlidesTheTogglesOutAndBackAway()
    {
        OpenSettings();
        // The toggles, slid out, are expected near y 135 and 50, within 4 units.
        Assert.Equal(135f, Find("SoundButton(Clone)").GetComponent<RectTransform>().anchoredPosition.y, 4f);
        Assert.Equal(50f, Find("MusicButton(Clone)").GetComponent<RectTransform>().anchoredPosition.y, 4f);
        // The second press comes mid-slide, 10 frames in, and the toggles must still be gone a
        // second later.
        Do("press SettingsButton", "wait 0.2", "press SettingsButton", "wait 1");
        Assert.Null(Find("SoundButton(Clone)"));
        Assert.Null(Find("MusicButton(Clone)"));
    }

    [Fact]
    public void TogglesSwitchIconAudioAndSavedChoice()
    {
        OpenSettings();
        Do("press MusicButton(Clone)", "press SoundButton(Clone)");
        Assert.Equal("musicOff", Find("Music").GetComponent<Image>().sprite.name);
        Assert.Equal("soundOff", Find("Sound").GetComponent<Image>().sprite.name);
        Assert.False(Audio.instance.theme.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("music") + PlayerPrefs.GetInt("sound"));
        Do("press MusicButton(Clone)");
        Assert.Equal("musicOn", Find("Music").GetComponent<Image>().sprite.name);
        Assert.True(Audio.instance.theme.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
    }

    [Fact]
    public void SoundsAndMusicPlayOnlyWhileSwitchedOn()
    {
        OpenSettings();
        Do("press SoundButton(Clone)", "press MusicButton(Clone)", "press StartButton", "event Player ShootSound");
        Damage(1);
        Assert.False(Audio.instance.theme.isPlaying);
        Assert.Equal(0, Count("[sound] Shoot") + Count("[sound] Damage"));
        OpenSettings();
        Do("press SoundButton(Clone)", "event Player ShootSound");
        Assert.Equal(1, Count("[sound] Shoot"));
    }

    [Fact]
    public void ScoreIsMultipliedByHeartsAndEach5000GivesOneBomb()
    {
        Do("press StartButton");
        Do("hit " + Mob(false).name + " Shot", "hit " + Mob(true).name + " Shot");
        GameController game = GameController.instance;
        // Reset so the sums start from 0; RemoveScore(50) then gives -50, unmultiplied.
        GameController.score = 0;
        game.RemoveScore(50, new Vector3());
        Assert.Equal(-50, GameController.score);
        // Two hits leave one heart, so AddScore(20000) shows 20000 unmultiplied in the last popup.
        // One more point is then expected to raise the bomb multiplier to 3, with two booms
        // showing.
        Damage(2);
        game.AddScore(20000, new Vector3());
        Assert.Equal("20000", Popups.Last());
        Assert.Equal(2, game.boomMult);
        game.AddScore(1, new Vector3());
        Assert.Equal(3, game.boomMult);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "Boom(Clone)"));
    }

    [Fact]
    public void HeartsStayWithinBoundsAndTheDeadDoNotShoot()
    {
        Do("press StartButton");
        GameObject player = Find("Player");
        // Heal at full health stays at 3, and four hits floor at 0. Heal does not revive: no heart
        // Create animation and exactly one death.
        player.SendMessage("Heal");
        Assert.Equal(3, PlayerController.instance.health);
        Damage(4);
        player.SendMessage("Heal");
        Assert.Equal(0, PlayerController.instance.health);
        Assert.Equal(0, Count("Create"));
        Assert.Equal(1, Count("Player: Destroy"));
        Do("click 750 540");
        Assert.Equal(0, Count("Player: Attack"));
    }

    [Fact]
    public void NobodySignedInReportsNothingAndLeaderboardSignsIn()
    {
        // Starting in MainScene skips the menu's sign-in, and Engine.Start cleared Social.Active,
        // so nobody is signed in at GameOver.
        Game.Start("MainScene");
        log.GetStringBuilder().Clear();
        Do("event Player GameOver");
        Assert.NotNull(Find("RestartButton"));
        Assert.Null(Find("ScoreButton"));
        Assert.Equal(0, Count("[play games]") + Count("Update Score"));
        // The leaderboard call signs the player in first.
        GameController.instance.ShowLeaderBoard();
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(1, Count("Login sucess"));
    }
}
