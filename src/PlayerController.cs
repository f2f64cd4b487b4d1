/*
 * Handles the player. While alive, each new touch or left click turns the sprite to aim at the
 * tapped world point and triggers the attack animation. Health starts at 3; damage and healing
 * change it and animate the matching heart icon. A lazily found static instance lets
 * GameController read health as the score multiplier.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour {
    private static PlayerController s_Instance = null;
    public GameObject[] hearts;
    public GameObject prefab;

    private bool dead;
    private Animator animatorComponent;
    public int health;
    public float rechargeSpeed;
    private Quaternion q;
    private Vector3 direction;
    private bool lookRight = true;

    /// <summary>
    /// Lazily resolves the component on the object named "Player" on first access.
    /// </summary>
    public static PlayerController instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = GameObject.Find("Player").GetComponent<PlayerController>();
            }
            return s_Instance;
        }
        set
        {
            s_Instance = value;
        }
    }

    public void GameOver()
    {
        GameController.instance.GameOver();
    }

    private void Heal()
    {
        // Heals only from 1 or 2 hearts, so a dead player at 0 is not revived and 3 stays full.
        // hearts[health] is the next empty slot, e.g. health 2 animates hearts[2] and then becomes
        // 3.
        if(health>0 && health<3)
        {
            hearts[health].GetComponent<Animator>().SetTrigger("Create");
            health++;
        }
    }

    private void ApplyDamage(int damage)
    {
        if (health > 0)
        {
            Audio.instance.Damage();
            // hearts[health - 1] is the last filled heart, e.g. health 3 destroys hearts[2]; only
            // one icon is animated whatever the damage amount.
            hearts[health -1 ].GetComponent<Animator>().SetTrigger("Destroy");
            health -= damage;
        }

       // Death is triggered once; the dead flag also stops shooting in Update.
       if(health <= 0 )
        { 
            if(!dead)
            {
                animatorComponent.SetTrigger("Destroy");
                dead = true;
            }
        }
        else
        {
            animatorComponent.SetTrigger("Damage");
        }
    }

    // Use this for initialization
    void Start () {
        animatorComponent = GetComponent<Animator>();
        health = 3;
    }
	
	// Update is called once per frame
	void Update () {
        // && binds tighter than ||, so this is a touch that began this frame or a mouse press this
        // frame.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0))
        {
            if(!dead)
            {
                // Uses the first touch when any exist, otherwise the mouse position; Shoot later
                // drops the z component.
                Vector3 target = Camera.main.ScreenToWorldPoint(Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition);
                Shoot(target);
            }
        }
    }

    private void ShootSound()
    {
        Audio.instance.Shoot();
    }

    private void Shoot(Vector3 target)
    {
        Vector3 pos = transform.position;

        animatorComponent.SetTrigger("Attack");

        direction = target - pos;
        direction.z = 0;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        q = Quaternion.AngleAxis(angle, Vector3.forward);

        int flipsprite = 1;
        Vector3 s = gameObject.transform.localScale;
        // The y scale is negated each time the aim crosses the vertical, so the sprite, rotated up
        // to 180 degrees, is not drawn upside down; lookRight tracks the current side. With
        // direction.x exactly 0 nothing flips.
        if ((direction.x < 0 && lookRight)||(direction.x > 0 && !lookRight))
        {
            flipsprite = -1;
            lookRight = (!lookRight);
        }

        s.y *= flipsprite;
        gameObject.transform.localScale = s;

        gameObject.transform.rotation = q;

    }
}
