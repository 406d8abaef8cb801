/*
 * Logs the game object of each collider entering this object's 2D trigger.
 */
using UnityEngine;

public class DetectionScript : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("Triggered with: " + collision.gameObject);
    }
}
