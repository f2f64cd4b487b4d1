/*
 * Destroys its own game object when Die is invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {
    
    private void Die()
    {
        Destroy(gameObject);
    }
    
}
