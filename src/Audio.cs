using UnityEngine;

/// <summary>
/// Plays the theme and the game's sounds through the AudioSources set in the scene. Settings
/// switches playMusic and playSounds; each sound plays only while its switch is on.
/// </summary>
public class Audio : MonoBehaviour {
    private static Audio s_Instance = null;
    public bool playMusic = true;
    public bool playSounds = true;
    public AudioSource theme;
    public AudioSource shootSound;
    public AudioSource damageSound;
    public AudioSource boomSound;
    public AudioSource loseSound;

    public static Audio instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = GameObject.Find("Audio").GetComponent<Audio>();
            }
            return s_Instance;
        }
    }

    public void MusicTheme()
    {
        if (playMusic && !theme.isPlaying)
        {
            theme.Play();
        }
    }

    public void StopMusicTheme()
    {
        theme.Stop();
    }

    public void Shoot()
    {
        PlaySound(shootSound);
    }

    public void Damage()
    {
        PlaySound(damageSound);
    }

    public void Boom()
    {
        PlaySound(boomSound);
    }

    public void Lose()
    {
        PlaySound(loseSound);
    }

    private void PlaySound(AudioSource source)
    {
        if (playSounds)
        {
            source.Play();
        }
    }
}
