/*
 * Plays the player's clips through one AudioSource. Each play sets a new clip and restarts the
 * source, which cuts off any sound already playing. Jump sounds pick one of two clips with even
 * odds, and the slide has a single clip.
 */
using UnityEngine;

public class PlayerSound : MonoBehaviour
{
    public AudioClip jumpUp1;
    public AudioClip jumpUp2;
    public AudioClip jumpDown1;
    public AudioClip jumpDown2;
    public AudioClip slide;
    public AudioSource soundSource;

    private void Start()
    {
        // Start replaces any AudioSource assigned in the inspector with the one on this object.
        soundSource = GetComponent<AudioSource>();
    }

    // would likely be cleaner to implement with inheritance but Unity has poor inheritance support for their components
    private void playSound(AudioClip c)
    {
        soundSource.clip = c;
        soundSource.Play();
    }

    private void playRandomSound(AudioClip c1, AudioClip c2)
    {
        if (Random.value < 0.5f)
        {
            soundSource.clip = c1;
        }
        else
        {
            soundSource.clip = c2;
        }
        soundSource.Play();
    }

    public void playJumpUpSound()
    {
        playRandomSound(jumpUp1, jumpUp2);
    }

    public void playJumpDownSound()
    {
        playRandomSound(jumpDown1, jumpDown2);
    }

    public void playSlideSound()
    {
        playSound(slide);
    }
}
