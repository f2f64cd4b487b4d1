using UnityEngine;

/// <summary>
/// Moves toward the player at speed. Touching the player, an enemy costs a heart and a friendly
/// gives one; any other contact is the player's shot. GameController raises speed at spawn.
/// </summary>
public class Enemy : MonoBehaviour {
    public float speed;
    public int points;
    public bool friendly;

    // Update is called once per frame
    void Update () {
        transform.position = Vector3.MoveTowards(transform.position, PlayerController.instance.transform.position, speed * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Player")
        {
            // ApplyDamage and Heal are private, so they are reached by message.
            if (friendly)
            {
                other.SendMessage("Heal");
            }
            else
            {
                other.SendMessage("ApplyDamage", 1);
            }
            Destroy(gameObject);
        }
        else
        {
            GetHit();
        }
    }

    /// <summary>
    /// An enemy adds its points, a friendly takes them away. It is destroyed first, so a bomb that
    /// this hit sets off does not hit it again.
    /// </summary>
    public void GetHit()
    {
        Destroy(gameObject);
        if (friendly)
        {
            GameController.instance.RemoveScore(points, transform.position);
        }
        else
        {
            GameController.instance.AddScore(points, transform.position);
        }
    }
}
