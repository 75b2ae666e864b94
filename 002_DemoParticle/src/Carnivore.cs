/*
 * Runs one carnivore every frame. It turns red under the mouse, picks Breed or Seek from the
 * counts its tile last computed, and removes itself once it has starved. In Seek it picks a new
 * target tile every 2 seconds, based on tile carnivore desirability, and steers the AI component
 * there. In Breed it may spawn one offspring through the GameManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class Carnivore : Entity
{
    public AI aiScript;
    float time;

    public float deathTime;
    public mapTile targetTile;

    int curState;

    public bool hasBreeded;

    protected override void Start()
    {
        Manager = FindObjectOfType<GameManager>();
        Manager.Entities.Add(this);
        aiScript = GetComponent<AI>();

        targetTile = null;

        curState = (int)States.Seek;

        hasBreeded = false;

        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    protected override void Update()
    {
        time += Time.deltaTime;

        if (Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider == GetComponent<Collider2D>())
        {
            spriteRenderer.color = Color.red;
        }
        else {
            spriteRenderer.color = Color.white;
        }
        // Breeds only when the tile holds 2 or 3 carnivores and this one has not yet bred.
        // hasBreeded is never cleared here, so each carnivore spawns at most one offspring.
        if (currentTile && currentTile.carnivoreCount > 1 && currentTile.carnivoreCount < 4 && !hasBreeded)
        {
            curState = (int)States.Breed;
        }
        else
        {
            curState = (int)States.Seek;
        }
        if (currentTile && currentTile.herbivoreCount == 0)
        {
            deathTime += Time.deltaTime;
        }
        else
        {
            deathTime = 0;
        }

        // Starves after more than 15 seconds on tiles with no herbivores. Destroy is deferred to
        // the end of the frame, so the switch below still runs this frame.
        if (deathTime > 15)
        {
            killCarnivore();
        }

        switch (curState)
        {
            case (int)States.Dead:
                break;
            case (int)States.Seek:
                if (time > 2f)
                {
                    targetTile = seekFoodTile();
                    time = 0f;
                }
                if (targetTile)
                {
                    aiScript.targetPosition = new Vector2(targetTile.transform.position.x, targetTile.transform.position.y);
                    aiScript.aiWeights[0] = 1;
                }
                break;
            case (int)States.Breed:
                if (time > 2f)
                {
                    // Integer Range excludes the upper bound and gives 0..14, so this is a 1 in 15
                    // chance per 2-second check.
                    int ranNum = Random.Range(0, 15);
                    if (ranNum == 7)
                    {
                        Manager.instantiateEntity((int)Type.Carnivore, new Vector2(transform.position.x, transform.position.y), transform.rotation);
                        time = 0;
                        ranNum = 0;
                        hasBreeded = true;

                    }
                    time = 0;
                }
                break;
        }
    }

    mapTile seekFoodTile()
    {
        for (int i = 0; i < 4; i++)
        {
            // Neighbors are checked in the order up, right, down, left. Each better neighbor is
            // taken with chance 1/2, so the first better one wins half the time.
            if (currentTile.Neighbors[i] && currentTile.carDesirability < currentTile.Neighbors[i].carDesirability && (Random.Range(0, 2) == 1))
            {
                return currentTile.Neighbors[i];
            }
        }
        if (currentTile.carDesirability == 0)
        {
            // On a tile worth nothing, this wanders to a random side. At the map edge that slot
            // can be null, and Update then keeps the previous AI target.
            return currentTile.Neighbors[Random.Range(0, 4)];
        }
        else
        {
            return currentTile;
        }
    }

    public void killCarnivore()
    {
        currentTile.Entities.Remove(this);
        Manager.Entities.Remove(this);
        if (gameObject)
        {
            Destroy(gameObject);
        }
    }

    public int getState()
    {
        return curState;
    }
}
