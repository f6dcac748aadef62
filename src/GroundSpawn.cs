using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns each new ground piece at the right edge of lastSpawned when this trigger stops touching
/// any ground, so the strip of pieces grows one at a time as it scrolls past.
/// </summary>
public class GroundSpawn : MonoBehaviour {

    // Arrays holding prefabs pits, barriers, and floors that can be spawned
    public GameObject[] Pits;
    public GameObject[] Barriers;
    public GameObject[] Floors;

    // Based on spawns that occur, the following indicates how long a pit or barrier needs to not spawn before the next one/
    // public so that this number can be changed later on
    public int minDistBetweenPits = 1;
    public int minDistBetweenBarriers = 1;

    // The distance since a barrier or a pit was spawned
    // public so taht this number can be changed later on
    public int maxDistSinceObstacle = 4;

    // How much the chance to spawn increments by
    public float spawnRateIncrement = .005f;
    // How often the probability to spawn should increment
    public float spawnRateIncrementTime = .5f; // .5 seconds

    //The maximum chance to spawn will cap out
    public float barrierMaxChance = .75f;
    public float pitMaxChance = .75f;

    // Chance to spawn a barrier
    public float barrierChance = .25f;
    // Chance to spawn pit
    public float pitChance = .25f;

    // A number indicating how many ground objects the script is colliding with right now
    public int groundsCollidingWith = 0;

    // List of valid tags that the groundsCollidingWith counter counts
    private readonly List<string> validGroundTags = new List<string>() {"Ground", "Pit", "Barrier"};

    /// <summary>
    /// Seconds accumulated since the last chance increase; reset to zero rather than reduced, so
    /// any leftover past spawnRateIncrementTime is dropped.
    /// </summary>
    private float incrementTime;
    /// <summary>
    /// Must be assigned before Start, because Spawn reads its position and size on the first frame.
    /// </summary>
    public GameObject lastSpawned;

    // Keep track of how many spawns have occurred

    public int spawnsSincePit = 0;
    public int spawnsSinceBarrier = 0;

    // Start is called before the first frame update
    void Start()
    {
        Spawn();
    }

    // Update is called once per frame
    // Takes care of incrementing the probabilities for pit and barrier spawning
    void Update()
    {
        // With the defaults, each chance grows by .005 every half second, so .25 reaches the .75
        // cap after 100 steps, about 50 seconds.
        incrementTime += Time.deltaTime;
        if(incrementTime >= spawnRateIncrementTime){
            barrierChance += spawnRateIncrement;
            pitChance += spawnRateIncrement;
            if(barrierChance > barrierMaxChance){
                barrierChance = barrierMaxChance;
            }
            if(pitChance > pitMaxChance){
                pitChance = pitMaxChance;
            }
            incrementTime = 0f;
        }
    }

    // Triggers for when an object leaves via ground, if it's now laster than ground, begin spawn
    void OnTriggerEnter2D(Collider2D other){
        //Check if it should be counted, add to ground collide if so
        if(validGroundTags.Contains(other.tag)){
            // Counts overlaps so that two touching pieces don't trigger a spawn until both have
            // left.
            groundsCollidingWith +=1;
        }
    }
    void OnTriggerExit2D(Collider2D other){
        //Check if it should be counted, remove to ground collide if so
        if(validGroundTags.Contains(other.tag)){
            groundsCollidingWith -=1;
            // Clamped at zero so an exit without a matching counted enter can't leave the count
            // negative and block later spawns.
            if(groundsCollidingWith <= 0){
                groundsCollidingWith = 0;
                Spawn();
            }
        }
    }

    // Spawn the new object
    void Spawn(){

        // The object that is going to be spawn
        GameObject spawnObj;

        // Whether a barrier should be spawned
        bool spawnBarrier = false;

        // If the object is allowed to be spawn a pit, test the chance
        if(Pits.Length > 0 && spawnsSincePit >= minDistBetweenPits && Random.Range(0f,1f) <= pitChance){
            // Update the spawns
            spawnsSincePit = 0;
            // A pit also counts as a step without a barrier, since a barrier is only placed on a
            // floor.
            spawnsSinceBarrier += 1;

            // Select a random pit
            spawnObj = Pits[Random.Range(0, Pits.Length)];
        }
        //Otherwise try to spawn a floor
        else{
            // Select a random floor
            spawnObj = Floors[Random.Range(0, Floors.Length)];

            // Update spawns
            spawnsSincePit += 1;

            // If we are allowed to spawn barriers, spawn a barrier
            if(Barriers.Length > 0 && spawnsSinceBarrier >= minDistBetweenBarriers){
                // If the random value is less than the odds, or we have gone too long without a barrier, we will spawn barrier
                if(Random.Range(0f,1f) <= barrierChance || spawnsSinceBarrier+spawnsSincePit >= maxDistSinceObstacle){
                    spawnsSinceBarrier = 0;
                    spawnBarrier = true;  
                }
                // Otherwise no barrier
                else{
                    spawnsSinceBarrier += 1;
                }
            }
            //No barriers, no spawns
            else
            {
                spawnsSinceBarrier += 1;
            }
        }

        // Determine where to spawn the ground object
        Vector3 size = GameObjectExtensions.getObjectSize(lastSpawned);
        Vector3 size2 = GameObjectExtensions.getObjectSize(spawnObj);

        // Places the new piece directly after the previous one horizontally and lines up their
        // tops by shifting down by the height difference; e.g. heights 3 and 1 give an offset of
        // +2.
        Vector3 spawnPos = lastSpawned.transform.position + new Vector3(size.x, size.y-size2.y, 0);
        
        // Spawn Ground Object
        GameObject newGround = Instantiate(spawnObj, spawnPos, Quaternion.identity) as GameObject;

        //Remember the last spawned object
        lastSpawned = newGround;

        // If spawn barrier is true, spawn a barrier
        if(spawnBarrier){
            // Uses the floor's spawn position, so the barrier prefab's own layout decides where it
            // sits on the floor.
            SpawnBarrier(spawnPos);
        }
    }

    // Spawns a barrier aboev spanw pos
    void SpawnBarrier(Vector3 spawnPos){
        // Select a random barrier
        GameObject barrier = Barriers[Random.Range(0, Barriers.Length)];

        // Spawn the barrier
        Instantiate(barrier, spawnPos, Quaternion.identity);

    }
}
