/*
 * Represents one grid cell of the map. Awake derives grid coordinates from the position and
 * registers the tile with the GameManager, then Start links the four adjacent tiles. Every frame
 * Update recounts the entities on the tile and scores how attractive it is to herbivores and
 * carnivores. Every 5 seconds it also runs plant growth and the eating of plants and herbivores.
 * Entities fill Entities through their trigger handlers and read counts, scores and Neighbors to
 * choose moves.
 */
using System.Collections.Generic;
using UnityEngine;

public class mapTile : MonoBehaviour
{
    public GameManager Manager;

    public Vector2 coords;

    public List<Entity> Entities;
    public List<mapTile> Neighbors;

    public float herbDesirability, carDesirability;

    public SpriteRenderer spriteRenderer;

    public int carnivoreCount, herbivoreCount, plantCount;

    float time;

    // Use this for initialization
    private void Awake()
    {
        // Tiles sit 1.28 world units apart, so position (2.56, -1.28) gives coords (2, -1), and
        // neighbors differ by exactly 1.
        coords.x = transform.position.x / 1.28f;
        coords.y = transform.position.y / 1.28f;
        Manager = FindObjectOfType<GameManager>();
        // Registering in Awake puts every scene tile into map before any tile's Start searches it.
        Manager.map.Add(this);
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        // Four fixed slots: 0 up, 1 right, 2 down, 3 left. A side with no tile stays null.
        for (int i = 0; i < 4; i++)
        {
            Neighbors.Add(null);
        }
        for (int i = 0; i < Manager.map.Count; i++)
        {
            if (Manager.map[i].coords.y == this.coords.y + 1 && Manager.map[i].coords.x == this.coords.x)
            {
                Neighbors[0] = Manager.map[i];
            }

            if (Manager.map[i].coords.y == this.coords.y - 1 && Manager.map[i].coords.x == this.coords.x)
            {
                Neighbors[2] = Manager.map[i];
            }
            if (Manager.map[i].coords.x == this.coords.x + 1 && Manager.map[i].coords.y == this.coords.y)
            {
                Neighbors[1] = Manager.map[i];
            }
            if (Manager.map[i].coords.x == this.coords.x - 1 && Manager.map[i].coords.y == this.coords.y)
            {
                Neighbors[3] = Manager.map[i];
            }
        }
    }

    // Update is called once per frame
    void Update()
	{
		time += Time.deltaTime;

		if (Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider == GetComponent<Collider2D>())
		{
			spriteRenderer.color = Color.red;
		}
		else {
			spriteRenderer.color = Color.white;
		}

		// calcHerbDesire also refreshes the three counts, so it must run before calcCarDesire,
		// which reads them.
		herbDesirability = calcHerbDesire();
		carDesirability = calcCarDesire();

		if (time > 5)
		{
			growPlant();
			eatPlant();
			eatHerbivore();

			time = 0;
		}
	}



    float calcHerbDesire()
    {
        herbivoreCount = 0;
        plantCount = 0;
        carnivoreCount = 0;

        for (int i = 0; i < Entities.Count; i++)
        {

            // Entities are matched by runtime class name, so only these exact classes are counted.
            if (Entities[i].GetType().ToString() == "Herbivore")
            {
                herbivoreCount++;
            }
            else if (Entities[i].GetType().ToString() == "Plant")
            {
                plantCount++;
            }
            else if (Entities[i].GetType().ToString() == "Carnivore")
            {
                carnivoreCount++;
            }
        }

        float firstDesire = 0;
        float secondDesire = 0;
        float thirdDesire = 1;
        if (herbivoreCount >= 0)
        {
            firstDesire = 1;
        }
        // Crowding penalty above 4 herbivores: 5 gives 0.75, 8 gives 0.36, and 10 or more clamp to
        // 0.
        if (herbivoreCount > 4)
        {
            firstDesire = 1 - 0.01f * (herbivoreCount * herbivoreCount);
            if (firstDesire < 0)
            {
                firstDesire = 0;
            }
        }

        if (plantCount > 0)
        {
            // Each plant adds 0.1, capped at 1 from 10 plants on.
            secondDesire = plantCount * 0.1f;
            if (secondDesire > 1)
            {
                secondDesire = 1;
            }

        }
        else
        {
            secondDesire = 0;
        }

        if (carnivoreCount > 0)
        {
            thirdDesire = 0;
        }


        // Any carnivore zeroes the score; e.g. 3 herbivores, 4 plants and no carnivores give 1 ×
        // 0.4 × 1 = 0.4.
        return (firstDesire * secondDesire) * thirdDesire;
    }


    float calcCarDesire()
    {
        float firstDesire = 0;
        float secondDesire = 0;
        if (carnivoreCount >= 0)
        {
            firstDesire = 1;
        }
        // With more than 2 carnivores, 3 gives 0.1 and 4 or more clamp to 0.
        if (carnivoreCount > 2)
        {
            firstDesire = 1 - 0.1f * (carnivoreCount * carnivoreCount);
            if (firstDesire < 0)
            {
                firstDesire = 0;
            }
        }
        if (herbivoreCount >= 3)
        {
            secondDesire = 1;
        }
        // Prey score: 1 herbivore gives 0.9, 2 give 0.6, 3 or more give 1, and none gives 0 (set
        // below). For example, 2 carnivores with 2 herbivores score 0.6.
        if (herbivoreCount < 3)
        {
            secondDesire = 1 - 0.1f * (herbivoreCount * herbivoreCount);
        }
        if (herbivoreCount == 0)
        {
            secondDesire = 0;
        }

        return (firstDesire * secondDesire);

    }

    void growPlant()
    {

        // Tiles with 2 or more plants grow a plant with chance 1/10 per 5-second tick, others with
        // chance 1/20. The new plant lands within 0.6 of the tile centre.
        if (plantCount > 1)
        {
            if (Random.Range(0, 10) == 3)
            {
                Manager.instantiateEntity((int)Type.Plant, new Vector2(Random.Range(transform.position.x - 0.6f, transform.position.x + 0.6f), Random.Range(transform.position.y - 0.6f, transform.position.y + 0.6f)), transform.rotation);
            }
        }
        else
        {
            if ((Random.Range(0, 20) == 6))
            {
                Manager.instantiateEntity((int)Type.Plant, new Vector2(Random.Range(transform.position.x - 0.6f, transform.position.x + 0.6f), Random.Range(transform.position.y - 0.6f, transform.position.y + 0.6f)), transform.rotation);
            }
        }
    }

    void eatPlant()
    {
        if (plantCount > 0)
        {
            // Eats with chance 1/6, and with more than 3 herbivores a second 1/2 roll may eat
            // another. getEaten drops the first plant from Entities, so the second search finds
            // the next one, or nothing if only one existed.
            if (herbivoreCount > 0 && (Random.Range(0, 6) == 4))
            {
                Plant curPlant = null;
                for (int i = 0; i < Entities.Count; i++)
                {
                    if (Entities[i].GetType().ToString() == "Plant")
                    {
                        curPlant = Entities[i] as Plant;
                        curPlant.getEaten();
                        break;
                    }
                }
            }
            if (herbivoreCount > 3 && Random.Range(0, 2) == 1)
            {
                Plant curPlant = null;
                for (int i = 0; i < Entities.Count; i++)
                {
                    if (Entities[i].GetType().ToString() == "Plant")
                    {
                        curPlant = Entities[i] as Plant;
                        curPlant.getEaten();
                        break;
                    }
                }
            }
        }
    }

    void eatHerbivore()
    {
        // With both kinds present, there is a 1/6 chance per tick to kill the first herbivore
        // listed on the tile.
        if (carnivoreCount > 0 && herbivoreCount > 0 && Random.Range(0, 6) == 4)
        {
            Herbivore curHerbivore = null;
            for (int i = 0; i < Entities.Count; i++)
            {
                if (Entities[i].GetType().ToString() == "Herbivore")
                {
                    curHerbivore = Entities[i] as Herbivore;
                    curHerbivore.killHerbivore();
                    break;
                }
            }
        }
    }
}
