/*
 * Loops the player's animator through jump for 1.5 seconds, slide for 1.5 and punch for 0.75, a
 * 3.75 second cycle. It repeats until the object is disabled, with no input or physics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerDemonstration : MonoBehaviour
{

    Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();

        StartCoroutine(Demonstrate());
    }

    IEnumerator Demonstrate()
    {
        while (true)
        {
            anim.SetBool("Jump", true);
            yield return new WaitForSeconds(1.5f);
            anim.SetBool("Jump", false);

            anim.SetBool("Slide", true);
            yield return new WaitForSeconds(1.5f);
            anim.SetBool("Slide", false);

            anim.SetBool("Punch", true);
            yield return new WaitForSeconds(0.75f);
            anim.SetBool("Punch", false);
        }
    }
}
