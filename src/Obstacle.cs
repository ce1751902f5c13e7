/*
 * Moves an obstacle toward its goal at 7 units per second and destroys it on arrival. Hit
 * cross-fades to the obstacle's reaction animation and plays one of two clips with even odds.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    // Really only one piece of this, which is the animation the player plays when hitting
    public string animToPlayer;
    public Sprite faceToPlayer;

    public string animToObst;

    private Animator anim;

    [HideInInspector]
    public Transform goal;
    [HideInInspector]
    public float dist;
    public float speed;
    public AudioSource audioSource;
    public AudioClip sound1;
    public AudioClip sound2;
    public bool punchable;

    private void Awake()
    {
        // Awake overwrites any inspector value of speed with 0.1.
        speed = 0.1f;
        anim = GetComponentInChildren<Animator>();
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, goal.position, 7f * Time.deltaTime);
        dist = Vector3.Distance(transform.position, goal.position);

        // MoveTowards lands exactly on the target when the remaining distance is within one step,
        // so dist reaches zero.
        if (dist <= 0f)
        {
            Destroy(gameObject);
        }
    }

    public void Hit()
    {
        anim.CrossFade(animToObst, 0.2f);
        Sound();
    }

    private void Sound()
    {
        if(Random.value < 0.5f)
        {
            audioSource.clip = sound1;
        }
        else
        {
            audioSource.clip = sound2;
        }
        audioSource.Play();
    }
}
