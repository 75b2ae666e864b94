/*
 * Runs one herbivore every frame, keyed to plants. It turns red under the mouse, sets Breed or
 * Seek from its tile's last computed counts, and starves without plants. In Seek it picks a new
 * target every 2 seconds, based on tile herbivore desirability, and steers the AI component there.
 */
using System.Collections.Generic;
using UnityEngine;

public class Herbivore : Entity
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

		// Breeds with 2 or 3 herbivores and at least 2 plants on the tile, and only once, since
		// hasBreeded is never cleared.
		if (currentTile && currentTile.herbivoreCount > 1 && currentTile.plantCount > 1 && currentTile.herbivoreCount < 4 && !hasBreeded)
		{
			curState = (int)States.Breed;
		}
		else
		{
			curState = (int)States.Seek;
		}
		if (currentTile && currentTile.plantCount == 0)
		{
			deathTime += Time.deltaTime;
		}
		else
		{
			deathTime = 0;
		}

		// Starves after more than 5 seconds on plant-free tiles, a third of the carnivore limit.
		if (deathTime > 5)
		{
			killHerbivore();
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
					// A 1 in 15 chance (0..14) per 2-second check.
					int ranNum = Random.Range(0, 15);
					if (ranNum == 7)
					{
						Manager.instantiateEntity((int)Type.Herbivore, new Vector2(transform.position.x, transform.position.y), transform.rotation);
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
			// Each better neighbor is taken with chance 1/4. If none is picked, the current tile
			// is kept; there is no random wandering.
			if (currentTile.Neighbors[i] && currentTile.herbDesirability < currentTile.Neighbors[i].herbDesirability && Random.Range(0, 4) == 2)
			{
				return currentTile.Neighbors[i];
			}
		}
		return currentTile;
	}

	public void killHerbivore()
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
