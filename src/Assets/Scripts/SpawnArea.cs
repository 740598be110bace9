/*
 * Spawns the prefab every spawnRate seconds at a random point inside the spawn collider's bounding
 * box.
 */
using UnityEngine;

public class SpawnArea : MonoBehaviour
{
    public GameObject prefabToSpawn;
    public Collider spawnAreaCollider;
    public float spawnRate = 1f;
    public int cycleCount { get; set; }

    private float spawnTimer;

    private void Update()
    {
        spawnTimer += Time.deltaTime;

        if (spawnTimer >= spawnRate)
        {
            SpawnPrefab();
            // Resetting to zero instead of subtracting drops any overshoot, so intervals run
            // slightly past spawnRate and at most one spawn happens per frame.
            spawnTimer = 0f;
        }
    }

    private void SpawnPrefab()
    {
        Vector3 randomPosition = GetRandomPositionWithinCollider();
        Instantiate(prefabToSpawn, randomPosition, Quaternion.identity);
    }

    private Vector3 GetRandomPositionWithinCollider()
    {
        Bounds colliderBounds = spawnAreaCollider.bounds;
        // Points come from the axis-aligned bounds, so for rotated or non-box colliders they can
        // fall outside the collider's actual shape.
        float randomX = Random.Range(colliderBounds.min.x, colliderBounds.max.x);
        float randomY = Random.Range(colliderBounds.min.y, colliderBounds.max.y);
        float randomZ = Random.Range(colliderBounds.min.z, colliderBounds.max.z);

        return new Vector3(randomX, randomY, randomZ);
    }
}
