/*
 * Runs one round of the game. Start picks a random background, restarts the music, resets the
 * static score and launches two spawning coroutines, one for enemies and one for friendly mobs.
 * Each coroutine spawns mobs at random screen edges, turned to face the player, until GameOver
 * sets the flag that ends its loop. Update advances the waves by elapsed time, shifting the
 * enemy-type odds, and reports survival achievements. AddScore multiplies points by the player's
 * remaining health and sets off a boom that hits all tracked enemies at each 5000-point threshold.
 * Restart may show an ad before reloading the scene.
 */
using GooglePlayGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
	public List<GameObject> enemies;
	public GameObject restartButton;
	public GameObject scoreButton;
	public GameObject scorePrefab;
	public List<Text> scoreText;
	public string leaderboard;
	/// <summary>
	/// Static, so it survives scene reloads; Start resets it to 0.
	/// </summary>
	public static int score = 0;
	/// <summary>
	/// The next boom fires once score reaches boomMult * 5000.
	/// </summary>
	public int boomMult = 1;
	private bool gameOver;
	public float spawnFrequency;
	public float speedAcceleration;
	public GameObject friendPrefab;
	public GameObject boomPrefab;
	private GameObject boom;
	public int wave = 1;
	public int enemyInterval = 1;
	public int friendlyInterval = 20;
	public List<Enemy> spawnedEnemies;
	/// <summary>
	/// Cumulative thresholds that Choose tests against a roll of 0 to 99: 30/60/90/100 gives the
	/// four enemy types 30, 30, 30 and 10 percent. Update rewrites the first three entries as the
	/// waves advance, and enemies needs at least four entries.
	/// </summary>
	private int[] probability = new int[4]
	{
		30,
		60,
		90,
		100
	};
	private static GameController s_Instance = null;
	private float xboundary;
	private float yboundary;
	private float third;
	/// <summary>
	/// Lazily finds the object named "GameController" on first access and caches its component.
	/// </summary>
	public static GameController instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = GameObject.Find("GameController").GetComponent<GameController>();
			}
			return s_Instance;
		}
		set
		{
			s_Instance = value;
		}
	}

	public void ScorePopup(string value, Vector3 position)
	{
		GameObject popup = Instantiate(scorePrefab);
		// Parents the popup under the Canvas so it draws as UI, then places it at z = 0 and resets
		// its scale after the reparenting.
		popup.transform.parent = GameObject.Find("Canvas").transform;
		position.z = 0f;
		popup.transform.position = position;
		popup.transform.localScale = new Vector3(1f, 1f, 1f);
		foreach (Text item in popup.GetComponentsInChildren<Text>())
		{
			item.text = value;
		}
	}

	public void AddScore(int value, Vector3 position)
	{
		int hearts = PlayerController.instance.health;
		// Points are multiplied by the hearts left, e.g. a value of 100 with 3 hearts adds 300 and
		// pops up "3x100".
		score += value * hearts;
		foreach (Text item in scoreText)
		{
			item.text = score.ToString();
		}
		string text = value.ToString();
		if (hearts > 1)
		{
			text = hearts.ToString() + "x" + text;
		}
		ScorePopup(text, position);
		// Checked once per call, so a single gain that crosses two thresholds yields one boom;
		// e.g. at 5200 points boomMult goes from 1 to 2 and the next boom needs 10000.
		if (score >= boomMult * 5000)
		{
			boomMult++;
			CreateBoom();
		}
	}

	private void CreateBoom()
	{
		boom = Instantiate(boomPrefab, new Vector3(0f, 0f, 0f), transform.rotation);
		Audio.instance.Boom();
		Destroy(boom, 3f);
		// Each tracked enemy is hit; destroyed ones compare equal to null and are skipped.
		foreach (Enemy spawnedEnemy in spawnedEnemies)
		{
			if (spawnedEnemy != null)
			{
				spawnedEnemy.GetHit();
			}
		}
	}

	private void DestroyBoom()
	{
		Destroy(boom);
	}

	public void RemoveScore(int value, Vector3 position)
	{
		// Subtracts the raw value with no health multiplier and no floor, so score may drop below
		// 0.
		score -= value;
		foreach (Text item in scoreText)
		{
			item.text = score.ToString();
		}
		ScorePopup("-" + value.ToString(), position);
	}

	public void GameOver()
	{
		restartButton.SetActive(true);
		gameOver = true;
		Audio.instance.Lose();
		if (Social.localUser.authenticated)
		{
			scoreButton.SetActive(true);
			// Reported only for a signed-in user; the outcome is only logged.
			Social.ReportScore(score, leaderboard, delegate(bool success)
			{
				if (success)
				{
					Debug.Log("Update Score Success");
				}
				else
				{
					Debug.Log("Update Score Fail");
				}
			});
		}
	}

	public void ShowLeaderBoard()
	{
		if (Social.localUser.authenticated)
		{
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
		}
		else
		{
			Login();
		}
	}

	public void Login()
	{
		Social.localUser.Authenticate(delegate(bool success)
		{
			if (success)
			{
				Debug.Log("Login sucess");
			}
			else
			{
				Debug.Log("Login failed");
			}
		});
	}

	public void Restart()
	{
		Audio.instance.StopMusicTheme();
		// Both branches end in LoadLevel, either as the ad's result callback or directly when no
		// ad is ready; the result value is ignored.
		if (Advertisement.IsReady())
		{
			ShowOptions showOptions = new ShowOptions();
			showOptions.resultCallback = LoadLevel;
			Advertisement.Show(showOptions);
		}
		else
		{
			LoadLevel(ShowResult.Failed);
		}
	}

	public void LoadLevel(ShowResult result)
	{
		SceneManager.LoadScene("MainScene", LoadSceneMode.Single);
	}

	private string GetRandomBackground()
	{
		string result = null;
		// The upper bound of the int overload is excluded, so one of five backgrounds is picked
		// with equal odds.
		switch (Random.Range(0, 5))
		{
		case 0:
			result = "insideBG01";
			break;
		case 1:
			result = "insideBG02";
			break;
		case 2:
			result = "insideBG03";
			break;
		case 3:
			result = "insideBG05";
			break;
		case 4:
			result = "insideBG07";
			break;
		}
		return result;
	}

	public void Start()
	{
		PlayGamesPlatform.Activate();
		Social.ReportProgress("ACHIEVEMENT_NEWBIE_ID", 100.0, delegate(bool success)
		{
		});
		PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_NOT_A_NEWBIE_ANYMORE_ID", 1, delegate(bool success)
		{
		});
		// World position of the screen's bottom-left corner; the spawn code treats -xboundary and
		// -yboundary as the right and top edges. third is a third of the absolute x boundary.
		Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
		xboundary = bottomLeft.x;
		yboundary = bottomLeft.y;
		third = Mathf.Abs(xboundary / 3f);
		Instantiate(Resources.Load(GetRandomBackground()), new Vector3(0f, 0f, 0f), transform.rotation);
		Audio.instance.StopMusicTheme();
		Audio.instance.MusicTheme();
		score = 0;
		foreach (Text item in scoreText)
		{
			item.text = score.ToString();
		}
		StartCoroutine(CreateMob("Enemy", enemyInterval));
		StartCoroutine(CreateMob("Friendly", friendlyInterval));
	}

	public void Update()
	{
		// These conditions stay true every frame once the time has passed, so each report is sent
		// again every frame until game over.
		if (Time.timeSinceLevelLoad > 60f && !gameOver)
		{
			Social.ReportProgress("ACHIEVEMENT_SURVIVOR_ID", 100.0, delegate(bool success)
			{
			});
		}
		if (Time.timeSinceLevelLoad > 120f && !gameOver)
		{
			Social.ReportProgress("ACHIEVEMENT_ULTIMATE_SURVIVOR_ID", 100.0, delegate(bool success)
			{
			});
		}
		if (Time.timeSinceLevelLoad > 300f && !gameOver)
		{
			Social.ReportProgress("ACHIEVEMENT_INVINCIBLE_ID", 100.0, delegate(bool success)
			{
			});
		}
		// Each check needs the previous wave number, so waves advance 1 to 4 in order, once each.
		// Weight shifts toward later enemy types: wave 2 gives 20/20/40/20 percent, wave 3 gives
		// 10/20/30/40, and wave 4 gives 10/10/40/40.
		if (Time.timeSinceLevelLoad > 20f && wave == 1)
		{
			probability[0] = 20;
			probability[1] = 40;
			probability[2] = 80;
			wave = 2;
		}
		if (Time.timeSinceLevelLoad > 60f && wave == 2)
		{
			probability[0] = 10;
			probability[1] = 30;
			probability[2] = 60;
			wave = 3;
		}
		if (Time.timeSinceLevelLoad > 90f && wave == 3)
		{
			probability[0] = 10;
			probability[1] = 20;
			probability[2] = 60;
			wave = 4;
		}
	}

	/// <summary>
	/// Returns the first index whose threshold is above the roll, e.g. a roll of 45 against
	/// 30/60/90/100 gives 1. The final return covers rolls at or above the last threshold.
	/// </summary>
	private int Choose(int[] probs)
	{
		int roll = Random.Range(0, 100);
		for (int i = 0; i < probs.Length; i++)
		{
			if (roll < probs[i])
			{
				return i;
			}
		}
		return probs.Length - 1;
	}

	private Vector2 GenerateSpawnPoint()
	{
		float x;
		float y;
		// Cases 0 and 1 are the left and right edges, at a random height kept 1 unit in from top
		// and bottom. Cases 2 and 3 are the bottom or top edge within the outer third of the
		// width, on the left or right side.
		switch (Random.Range(0, 4))
		{
		case 0:
			x = xboundary;
			y = Random.Range(yboundary + 1f, -yboundary - 1f);
			break;
		case 1:
			x = -xboundary;
			y = Random.Range(yboundary + 1f, -yboundary - 1f);
			break;
		case 2:
			if (Random.Range(0, 2) == 1)
			{
				x = Random.Range(xboundary, xboundary + third);
				y = -yboundary;
			}
			else
			{
				x = Random.Range(xboundary, xboundary + third);
				y = yboundary;
			}
			break;
		case 3:
			if (Random.Range(0, 2) == 1)
			{
				x = Random.Range(-xboundary - third, -xboundary);
				y = -yboundary;
			}
			else
			{
				x = Random.Range(-xboundary - third, -xboundary);
				y = yboundary;
			}
			break;
		default:
			x = 0f;
			y = 0f;
			break;
		}
		return new Vector2(x, y);
	}

	/// <summary>
	/// seconds is the delay between spawns; for enemies it shrinks by spawnFrequency at each
	/// 5-second step.
	/// </summary>
	private IEnumerator CreateMob(string type, float seconds)
	{
		float timeStamp = Time.time;
		// Starts at 0 and grows by speedAcceleration at each 5-second step, so later enemies are faster.
		float speedBonus = 0f;
		while (!gameOver)
		{
			// Destroyed mobs compare equal to null and no longer count toward the cap.
			spawnedEnemies.RemoveAll((Enemy e) => e == null);
			// Caps tracked enemies at 50. Mobs without an Enemy component are not counted, and
			// when the cap is reached the loop still waits before it checks again.
			if (spawnedEnemies.Count < 50)
			{
				Vector2 spawnPoint = GenerateSpawnPoint();
				int flip = 1;
				// Mobs spawned right of x = 4 get a negative y scale so their sprite stays upright
				// after rotating toward the player.
				if (spawnPoint.x > 4f)
				{
					flip = -1;
				}
				Vector3 spawnPosition = new Vector3(spawnPoint.x, spawnPoint.y, 0f);
				Vector3 direction = GameObject.Find("Player").transform.position - spawnPosition;
				direction.z = 0f;
				// The spawn rotates to face the player's current position.
				float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
				Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
				GameObject prefab = null;
				switch (type)
				{
				case "Enemy":
					prefab = enemies[Choose(probability)];
					// Difficulty steps happen only when an enemy actually spawns, at most once per
					// 5 seconds, so time spent at the cap delays them.
					if (timeStamp + 5f < Time.time)
					{
						// The check runs before subtracting, so the interval can end below 0.05,
						// e.g. 0.06 with spawnFrequency 0.02 becomes 0.04.
						if (seconds > 0.05f)
						{
							seconds -= spawnFrequency;
						}
						speedBonus += speedAcceleration;
						timeStamp = Time.time;
					}
					break;
				case "Friendly":
					prefab = friendPrefab;
					break;
				}
				// With an unknown type, prefab stays null and Instantiate throws.
				GameObject mob = Instantiate(prefab, spawnPosition, rotation);
				Enemy enemy = mob.GetComponent<Enemy>();
				if (enemy != null)
				{
					enemy.speed += speedBonus;
					spawnedEnemies.Add(enemy);
				}
				Vector3 localScale = mob.transform.localScale;
				localScale.y *= flip;
				mob.transform.localScale = localScale;
			}
			yield return new WaitForSeconds(seconds);
		}
	}
}
