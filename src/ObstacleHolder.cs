/*
 * Caches the child named Low, where Loc places each obstacle.
 */
using UnityEngine;

public class ObstacleHolder : MonoBehaviour
{
    public Transform low;

    private void Awake()
    {
        low = transform.Find("Low");
    }
}
