/*
 * Spawns the scrolling locations at its own position and sends each toward destroyObject. Start
 * plays the running clip and places the first location, and each Loc asks for the next one as it
 * nears its goal. After ended is set, the next call places home and plays the home clip, and done
 * then blocks every later spawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationSpawner : MonoBehaviour
{
    // transform and locations
    public List<Loc> locale;
    public Transform destroyObject;
    public Loc home;
    public bool ended;
    bool done;

    public GameObject WinScreen;
    public GameObject LoseScreen;
    public AudioClip runSound;
    public AudioClip homeSound;
    public AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = runSound;
        audioSource.Play();
        SpawnLoc();
    }

    public void SpawnLoc()
    {
        if (!done)
        {
            if (!ended)
            {
                // Any prefab in locale can be picked, including the previous one again.
                Loc l = Instantiate(locale[Random.Range(0, locale.Count)], transform.position, Quaternion.identity);
                l.Form(this, destroyObject);
            }
            else
            {
                audioSource.clip = homeSound;
                audioSource.Play();
                Loc l = Instantiate(home, transform.position, Quaternion.identity);
                l.Form(this, destroyObject);
                done = true;
                // this complicated solution is to just make sure home spawns
            }
        }
    }
}
