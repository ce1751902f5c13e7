/*
 * Moves a spawned location toward its goal at 7 units per second and can scatter two to four
 * obstacles at its marked points. Awake collects the points, and Form must then be called to give
 * the spawner and goal, because Update reads both. Once the location is within 20 units of the
 * goal, it either asks the spawner for the next location once, or, if it stopsGame, shows the win
 * state.
 */
using System.Collections.Generic;
using UnityEngine;

public class Loc : MonoBehaviour
{
    [HideInInspector] public float dist;
    private bool passed;

    [HideInInspector] public LocationSpawner sp;
    [HideInInspector] public Transform goal;
    public bool isDone;
    Clock clock;

    public List<Obstacle> obstacles;
    // locations for each obstacle
    [HideInInspector]
    public List<ObstacleHolder> posHold;

    ObstacleHolder movingHold;
    public List<ObstacleHolder> chosenHold;

    int obstacleAmount;

    Transform lowGoal;

    public bool stopsGame;

    private void Awake()
    {
        foreach (Transform childObj in transform)
        {
            if (childObj.name.Contains("ObstaclePoint"))
            {
                // Only direct children are walked, and only those whose name contains
                // ObstaclePoint count as obstacle points.
                posHold.Add(childObj.GetComponent<ObstacleHolder>());
            }
        }
        lowGoal = GameObject.Find("LowGoal").transform;
        clock = FindObjectOfType<Clock>();
    }

    public void Form(LocationSpawner s, Transform g)
    {
        sp = s;
        goal = g;

        if (obstacles.Count != 0)
        {
            // The integer Random.Range excludes its upper bound, so this gives 2, 3 or 4.
            obstacleAmount = Random.Range(2, 5);
            CreateObstacle(obstacleAmount);
        }
    }

    private void CreateObstacle(int oa)
    {
        for (int i = 0; i < oa; i++)
        {
            // assign the new holder, add/remove holders
            movingHold = posHold[Random.Range(0, posHold.Count)];
            chosenHold.Add(movingHold);
            posHold.Remove(movingHold);

            // instantiate obstacle
            Obstacle o = Instantiate(obstacles[Random.Range(0, obstacles.Count)], movingHold.low.position, Quaternion.identity);
            
            // Obstacles head for the shared LowGoal object rather than this location's goal.
            o.goal = lowGoal;

            chosenHold.Clear();
        }
    }

    private void Update()
    {
        if (!isDone)
        {
            transform.position = Vector3.MoveTowards(transform.position, goal.position, 7f * Time.deltaTime);
            dist = Vector3.Distance(transform.position, goal.transform.position);

            // For a normal location, passed makes SpawnLoc run once even though distance stays
            // under 20 for later frames.
            if (dist <= 20f && !passed)
            {
                if (!stopsGame)
                {
                    sp.SpawnLoc();
                    passed = true;
                }
                else
                {
                    clock.clockText.enabled = true;
                    FindObjectOfType<PlayerAction>().anim.SetBool("Winner", true);
                    FindObjectOfType<Boss>().anim.SetBool("Lost", true);
                    sp.WinScreen.SetActive(true);

                    // destroy everything on screen
                    Obstacle[] obstacles = FindObjectsOfType<Obstacle>();
                    for (int i = 0; i < obstacles.Length; i++)
                    {
                        Destroy(obstacles[i]);
                    }

                    Loc[] locales = FindObjectsOfType<Loc>();
                    for (int i = 0; i < locales.Length; i++)
                    {
                        // This also destroys this Loc component, which stops its Update, so the
                        // win block runs only once.
                        Destroy(locales[i]);
                    }
                }
            }
        }
    }
}
