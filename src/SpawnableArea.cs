/*
 * Pairs the object's position, as center, with an editable extent defaulting to one unit.
 */
using UnityEngine;

public class SpawnableArea : MonoBehaviour {
    public Vector3 center { get { return transform.position; } }
    
    public Vector3 spawnBounds = Vector3.one;
}
