using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Streams level chunks in both directions around the player. spawnedChunks is kept in
/// left-to-right order: when the player comes within 35 units of the last chunk's End one is
/// appended, and within 40 units of the first chunk's Begin one is inserted in front; the chunk at
/// the far end is then destroyed whenever more than two remain. Once ded is set, lastspawn adds a
/// building at the right end and an edge at the left end, and the placer disables itself.
/// </summary>
public class ibarruryplacer : MonoBehaviour
{
    public Transform Player;
    public Transform lvl;
    public ibarruryloader chunkPrefab, FirstChunk, edge, building;
    public AMMO ammo;
    public bool ded;

    private List<ibarruryloader> spawnedChunks = new List<ibarruryloader>();
    void Start()
    {
        spawnedChunks.Add(FirstChunk);
    }

    void Update()
    {
        if (!ded)
        {
            // The else branch means at most one chunk is added per frame.
            if (Player.position.x > spawnedChunks[spawnedChunks.Count - 1].End.position.x - 35)
            {
                spawn();
                if (spawnedChunks.Count > 2)
                {
                    Destroy(spawnedChunks[0].gameObject);
                    spawnedChunks.RemoveAt(0);
                }
            }
            else
                if (Player.position.x < spawnedChunks[0].Begin.position.x + 40)
            {
                spawn2();
                if (spawnedChunks.Count > 2)
                {
                    Destroy(spawnedChunks[spawnedChunks.Count - 1].gameObject);
                    spawnedChunks.RemoveAt(spawnedChunks.Count - 1);
                }
            }
        }
        else if (ded)
        {
            lastspawn();
            // Disabling the placer stops further Update calls, so no chunk follows the final
            // building and edge.
            transform.GetComponent<ibarruryplacer>().enabled = false;
        }
    }
    void lastspawn()
    {
        ibarruryloader chunk = Instantiate(building);
        // The chunk is offset from the last End by six times its own Begin local position: with
        // End at x = 100 and Begin local x = -5, the chunk lands at x = 130.
        chunk.transform.position = spawnedChunks[spawnedChunks.Count - 1].End.position - chunk.Begin.localPosition * 6;
        chunk.transform.SetParent(lvl);
        chunk.transform.localScale = new Vector3(1, 1, 0);
        spawnedChunks.Add(chunk);
        ibarruryloader chunk1 = Instantiate(edge);
        // The edge is placed so its End meets the first chunk's Begin, although it is appended to
        // the list's end.
        chunk1.transform.position = spawnedChunks[0].Begin.position - chunk1.End.localPosition * 6;
        chunk1.transform.SetParent(lvl);
        chunk1.transform.localScale = new Vector3(1, 1, 0);
        spawnedChunks.Add(chunk1);
        ded = false;
    }
    void spawn()
    {
        ibarruryloader chunk = Instantiate(chunkPrefab);
        // Forward chunks are placed the same way as in lastspawn and appended, so the last list
        // entry stays the rightmost chunk.
        chunk.transform.position = spawnedChunks[spawnedChunks.Count - 1].End.position - chunk.Begin.localPosition * 6;
        chunk.transform.SetParent(lvl);
        chunk.transform.localScale = new Vector3(1, 1, 0);
        spawnedChunks.Add(chunk);
    }
    void spawn2()
    {
        ibarruryloader chunk = Instantiate(chunkPrefab);
        // Backward chunks are placed so their End meets the Begin of the first chunk in the list,
        // and go to the list's front; the far chunk at its end is then the one dropped.
        chunk.transform.position = spawnedChunks[0].Begin.position - chunk.End.localPosition * 6;
        chunk.transform.SetParent(lvl);
        chunk.transform.localScale = new Vector3(1, 1, 0);
        spawnedChunks.Insert(0, chunk);
        // An ammo pickup goes one unit above the new chunk's End and is parented to it, so it is
        // destroyed along with that chunk.
        Component am = Instantiate(ammo);
        am.transform.position = new Vector2(spawnedChunks[0].End.position.x, spawnedChunks[0].End.position.y + 1);
        am.transform.SetParent(chunk.transform);
    }
}
