/*
 * When the punch area touches a punchable obstacle, it hits the obstacle and disables its
 * collider, so the player's own obstacle trigger does not fire for it.
 */
using UnityEngine;

public class Puncher : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.transform.tag == "Obstacle")
        {
            if (other.transform.GetComponent<Obstacle>().punchable)
            {
                other.transform.GetComponent<Obstacle>().Hit();
                other.transform.GetComponent<Collider2D>().enabled = false;
            }
        }
    }
}
