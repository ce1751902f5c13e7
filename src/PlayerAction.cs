/*
 * Reads the arrow keys and turns them into jump, punch or slide, allowing one action at a time.
 * Every action clears canAct. Punch and slide set it again when their timers end, and a jump sets
 * it again only on landing on Ground. Touching an obstacle briefly ties the player to it and plays
 * its animation. ApplySlow pushes the player left for slowTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAction : MonoBehaviour
{
    public float jumpHeight = 5;
    public float punchTime = 1f;
    public float slideTime = 1f;
    public float slowTime = 1f;
    public float stopTime = 0.5f;
    public Sprite normalFace;
    private Sprite Face;

    Vector2 normalBoxSize;
    Vector2 normalBoxOffset;

    private Vector3 slow;

    [HideInInspector]
    public Animator anim;

    Rigidbody2D rb;
    BoxCollider2D hitbox;
    BoxCollider2D punchArea;
    bool canAct;

    PlayerSound soundScript;

    private void Start()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        hitbox = GetComponent<BoxCollider2D>();
        soundScript = GetComponent<PlayerSound>();
        punchArea = GameObject.Find("Puncher").GetComponent<BoxCollider2D>();
        punchArea.enabled = false;
        canAct = true;

        normalBoxSize = hitbox.size;
        normalBoxOffset = hitbox.offset;

        slow = new Vector3(-0.02f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (canAct)
        {
            KeyboardInput();
        }
    }

    private void KeyboardInput()
    {
        // The else-if order gives up priority over right, and right over down, when several keys
        // are held.
        if (Input.GetKey("up"))
        {
            canAct = false;
            Jump();
        }
        else if (Input.GetKey("right"))
        {
            canAct = false;
            StartCoroutine(Punch());
        }
        else if (Input.GetKey("down"))
        {
            canAct = false;
            StartCoroutine(Slide());
        }
    }

    private void Jump()
    {
        Vector2 force = new Vector2(0, jumpHeight);
        anim.SetBool("Jump", true);
        rb.AddForce(force, ForceMode2D.Impulse);

        soundScript.playJumpUpSound();
    }

    private IEnumerator Punch()
    {
        // The punch area is moved 2.5 units ahead of the player and 1 unit up before it is
        // enabled.
        punchArea.transform.position = this.transform.position + transform.right * 2.5f + transform.up * 1f;
        punchArea.enabled = true;
        anim.SetBool("Punch", true);
        yield return new WaitForSeconds(punchTime);
        anim.SetBool("Punch", false);
        punchArea.enabled = false;
        canAct = true;
    }

    private IEnumerator Slide()
    {
        // Shrinks the hitbox for the slide and restores it afterwards from the size and offset
        // saved in Start.
        hitbox.size = new Vector2(2f, 1f);
        hitbox.offset = new Vector2(0f, 0.7f);
        anim.SetBool("Slide", true);
        soundScript.playSlideSound();
        yield return new WaitForSeconds(slideTime);
        anim.SetBool("Slide", false);
        hitbox.size = normalBoxSize;
        hitbox.offset = normalBoxOffset;
        canAct = true;
    }

    public void CompleteAction()
    {
        canAct = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Obstacle")
        {
            StartCoroutine(HitObstacle(other.GetComponent<Obstacle>()));
        }
    }

    private IEnumerator HitObstacle(Obstacle o)
    {
        // Parenting to the obstacle for 0.1 seconds makes the player move along with it during the
        // hit.
        this.transform.parent = o.transform;
        Face = o.faceToPlayer;
        o.Hit();
        // Disabling the obstacle's collider stops it from triggering this hit again.
        o.GetComponent<Collider2D>().enabled = false;
        anim.CrossFade(o.animToPlayer, 0.1f);
        yield return new WaitForSeconds(0.1f);
        transform.parent = null;
        Face = normalFace;
        anim.CrossFade("Running", 0.2f);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            // Any contact with Ground restores canAct, whichever action was in progress.
            CompleteAction();
            anim.SetBool("Jump", false);
            soundScript.playJumpDownSound();
        }
    }

    public void ApplySlow()
    {
        StartCoroutine(ApplySlowCoroutine());
    }

    private IEnumerator ApplySlowCoroutine()
    {
        float elapsedTime = 0f;
        while (elapsedTime < slowTime)
        {
            elapsedTime += Time.deltaTime;
            // The step is not scaled by frame time, so the total push depends on frame rate: at 60
            // frames per second over a slowTime of 1, about 60 steps of 0.02 move the player 1.2
            // units.
            transform.position += slow;
            yield return new WaitForEndOfFrame();
        }
    }
}
