/*
 * Moves toward goal at 7 units per second and destroys its own GameObject when it arrives.
 */
using UnityEngine;

public class StartLoc : MonoBehaviour
{
    [HideInInspector]
    public float dist;

    public LocationSpawner sp;
    public Transform goal;

    public float spawnDist;

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.MoveTowards(this.transform.position, goal.position, 7f * Time.deltaTime);
        dist = Vector3.Distance(this.transform.position, goal.transform.position);

        // MoveTowards stops exactly on goal, so the distance reaches zero on arrival.
        if (dist <= 0f)
        {
            Destroy(this.gameObject);
        }
    }
}
