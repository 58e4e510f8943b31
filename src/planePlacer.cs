using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extends the level ahead of the player: when the player comes within 40 units of the last chunk's
/// End, a random prefab is placed after it, and the oldest chunk is destroyed once six exist.
/// </summary>
public class planePlacer : MonoBehaviour
{
    public Transform Player;
    public planeloader[] ChunkPrefabs;
    public planeloader FirstChunk;

    private List<planeloader> spawnedChunks = new List<planeloader>();
    void Start()
    {
        spawnedChunks.Add(FirstChunk);
    }

    void Update()
    {
        if (Player.position.x > spawnedChunks[spawnedChunks.Count - 1].End.position.x - 40) 
        {
        // The int overload returns 0 to 9, so prefabs 0, 1 and 2 are picked with chances of 40%,
        // 40% and 20%.
        float random = UnityEngine.Random.Range(0, 10);
        planeloader chunk;
        if (random < 4)
        {
        chunk =  Instantiate(ChunkPrefabs[0]);
        }
        else
            if (random < 8)
            {
            chunk = Instantiate(ChunkPrefabs[1]);
            }
            else 
            {
            chunk = Instantiate(ChunkPrefabs[2]);
            }
        chunk.transform.position = spawnedChunks[spawnedChunks.Count - 1].End.position - chunk.Begin.localPosition * 6;
    spawnedChunks.Add(chunk);
        // Adding a sixth chunk destroys the first one, so five chunks remain.
        if (spawnedChunks.Count >= 6)
        {
        Destroy(spawnedChunks[0].gameObject);
        spawnedChunks.RemoveAt(0);
        }
        }
    }
}
