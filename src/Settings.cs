/*
 * Runs the settings panel. Start loads the music and sound on/off flags from PlayerPrefs, writing
 * and saving "on" defaults when they are missing, and applies them to Audio. CloseOpen alternates
 * between Open, which creates the two toggle buttons under the Canvas and slides them down, and
 * Close, which slides them back onto this button and destroys them. The open and moving flags keep
 * the two slides from overlapping. Each toggle flips its status, swaps the icon sprite, updates
 * Audio and saves the setting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
    private bool open = false;
    private bool moving = false;

    public float timeToTravel;

    public GameObject sound;
    public GameObject music;

    public Sprite musicOn;
    public Sprite musicOff;
    public Sprite soundOn;
    public Sprite soundOff;

    /// <summary>
    /// 1 means on and 0 off; any value above 0 read from PlayerPrefs counts as on.
    /// </summary>
    private int musicStatus;
    private int soundStatus;

    private Transform canvas;

    private GameObject soundObject;
    private GameObject musicObject;

    // Use this for initialization
    void Start () {
        // Found by name; Open parents the new buttons to it.
        canvas = GameObject.Find("Canvas").transform;

        if (PlayerPrefs.HasKey("music"))
        {
            musicStatus = PlayerPrefs.GetInt("music");
        } else
        {
            PlayerPrefs.SetInt("music",1);
            musicStatus = 1;
        }

        if (PlayerPrefs.HasKey("sound"))
        {
            soundStatus = PlayerPrefs.GetInt("sound");
        }
        else
        {
            PlayerPrefs.SetInt("sound", 1);
            soundStatus = 1;
        }

        // Persists the defaults written just above when the keys were missing.
        PlayerPrefs.Save();
        ApplyParams();
    }

    /// <summary>
    /// Unlike the toggles this changes no icons, since the buttons exist only between Open and
    /// Close.
    /// </summary>
    void ApplyParams()
    {
        if (musicStatus > 0)
        {
            Audio.instance.playMusic = true;
            Audio.instance.MusicTheme();
        } else
        {
            Audio.instance.playMusic = false;
            Audio.instance.StopMusicTheme();
        }


        if (soundStatus > 0)
        {
            Audio.instance.playSounds = true;
        }
        else
        {
            Audio.instance.playSounds = false;
        }

    }


    /// <summary>
    /// Relies on musicObject from Open, because ChangeSprite searches its children for the "Music"
    /// image.
    /// </summary>
    public void ToggleMusic()
    {
        if (musicStatus > 0)
        {
            musicStatus = 0;
            ChangeSprite("Music", musicObject, musicOff);
            Audio.instance.playMusic = false;
            Audio.instance.StopMusicTheme();
        }
        else
        {
            musicStatus = 1;
            ChangeSprite("Music",musicObject,musicOn);
            Audio.instance.playMusic = true;
            Audio.instance.MusicTheme();
        }
        PlayerPrefs.SetInt("music", musicStatus);
        PlayerPrefs.Save();
    }

    public void ToggleSound()
    {
        if (soundStatus > 0)
        {
            soundStatus = 0;
            ChangeSprite("Sound",soundObject, soundOff);
            Audio.instance.playSounds = false;
        }
        else
        {
            soundStatus = 1;
            ChangeSprite("Sound",soundObject, soundOn);
            Audio.instance.playSounds = true;
        }
        PlayerPrefs.SetInt("sound", soundStatus);
        PlayerPrefs.Save();
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Close assumes Open has created the buttons. Taps while a slide is running are ignored.
    /// </summary>
    public void CloseOpen()
    {
        if (moving)
        {
            return;
        }
        if (open)
        {
            StartCoroutine(Close());
        }
        else
        {
            StartCoroutine(Open());
        }

    }

    /// <summary>
    /// Lerps both buttons from their current world positions back onto this button over
    /// timeToTravel seconds, then destroys them. The loop can end before the lerp reaches 1, so the
    /// last drawn position may fall short of the end point.
    /// </summary>
    IEnumerator Close()
    {
        open = false;
        moving = true;
        float startTime = Time.time;
        Vector3 startPosition1 = soundObject.transform.position;
        Vector3 startPosition2 = musicObject.transform.position;
        Vector3 endPosition = transform.position;

        while (Time.time < startTime + timeToTravel)
        {
            Vector3 currentPos1 = Vector3.Lerp(startPosition1, endPosition, (Time.time - startTime) / timeToTravel);
            Vector3 currentPos2 = Vector3.Lerp(startPosition2, endPosition, (Time.time - startTime) / timeToTravel);
            soundObject.transform.position = currentPos1;
            musicObject.transform.position = currentPos2;

            // A zero-second wait resumes on a later frame, so the slide advances once per frame.
            yield return new WaitForSeconds(0.0f);
        }

        Destroy(soundObject);
        Destroy(musicObject);
        moving = false;
    }

    /// <summary>
    /// GetComponentsInChildren includes obj itself; only the first transform with a matching name
    /// is changed, and nothing happens when no name matches.
    /// </summary>
    private void ChangeSprite(string name, GameObject obj, Sprite spr)
    {
        Transform[] childTransforms = obj.GetComponentsInChildren<Transform>();
        foreach (Transform t in childTransforms)
        {
            if (t.name == name)
            {
                t.GetComponent<Image>().sprite = spr;
                break;
            }
        }
    }

    IEnumerator Open()
    {
        open = true;
        moving = true;
        float startTime = Time.time;
        // This slide uses anchored canvas coordinates, while Close uses world positions.
        Vector3 startPosition = GetComponent<RectTransform>().anchoredPosition;

        // Only the off state swaps the icon here, so the prefab's own icon serves as the on state.
        soundObject = Instantiate(sound, transform.position, transform.rotation);
        if (soundStatus == 0)
        {
            ChangeSprite("Sound", soundObject, soundOff);
        }
        // SetParent keeps the world transform by default, which can change the local scale, so the
        // scale is reset to 1 afterwards.
        soundObject.transform.SetParent(canvas);
        soundObject.transform.localScale = new Vector3(1f, 1f, 1f);
        Vector3 endPosition1 = startPosition;
        // The sound button ends 85 units below this button and the music button 170 units below,
        // e.g. from y = 0 to -85 and -170.
        endPosition1.y -= 85f;

        musicObject = Instantiate(music, transform.position, transform.rotation);
        if (musicStatus == 0)
        {
            ChangeSprite("Music",musicObject,musicOff);
        }
        musicObject.transform.SetParent(canvas);
        musicObject.transform.localScale = new Vector3(1f, 1f, 1f);
        Vector3 endPosition2 = startPosition;
        endPosition2.y -= 85f;
        endPosition2.y -= 85f;

        while (Time.time < startTime + timeToTravel)
        {
            Vector3 currentPos1 = Vector3.Lerp(startPosition, endPosition1, (Time.time - startTime) / timeToTravel);
            Vector3 currentPos2 = Vector3.Lerp(startPosition, endPosition2, (Time.time - startTime) / timeToTravel);
            soundObject.GetComponent<RectTransform>().anchoredPosition = currentPos1;
            musicObject.GetComponent<RectTransform>().anchoredPosition = currentPos2;

            yield return new WaitForSeconds(0.0f);
        }

        // Listeners are added only after the slide ends; each Open makes new instances, so
        // listeners never pile up on one button.
        musicObject.GetComponent<Button>().onClick.AddListener(ToggleMusic);
        soundObject.GetComponent<Button>().onClick.AddListener(ToggleSound);
        moving = false;

    }
}
