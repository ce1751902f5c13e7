/*
 * When the player enters this trigger, the game switches to its lose state: the clock is hidden,
 * the spawner's audio source plays the lose clip, the boss and player animators get their catch
 * and loser flags, and the lose screen is shown.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
    public Animator anim;
    LocationSpawner ls;
    Clock clock;
    public AudioClip loseSounds;

    private void Start()
    {
        ls = FindObjectOfType<LocationSpawner>();
        anim = this.transform.GetComponentInChildren<Animator>();
        clock = FindObjectOfType<Clock>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            clock.clockText.enabled = false;
            ls.audioSource.clip = loseSounds;
            ls.audioSource.Play();

            anim.SetBool("Catch", true);
            other.GetComponent<Animator>().SetBool("Loser", true);
            // With ended set, the spawner's next SpawnLoc call places the home location instead of
            // a random one.
            ls.ended = true;
            ls.LoseScreen.SetActive(true);

            // destroy everything on screen
            Obstacle[] obstacles = FindObjectsOfType<Obstacle>();
            for(int i = 0; i < obstacles.Length; i++)
            {
                // Destroy on a component removes only the Obstacle script, so the object stops
                // moving but stays in the scene.
                Destroy(obstacles[i]);
            }

            Loc[] locales = FindObjectsOfType<Loc>();
            for(int i = 0; i < locales.Length; i++)
            {
                Destroy(locales[i]);
            }
        }
    }
}
