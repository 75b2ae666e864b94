/*
 * Holds the simulation's shared state: the prefabs for spawning, the list of living entities,
 * every map tile and the per-type totals. Start seeds the world once, and Update re-sums the
 * totals from each tile's counts every frame. instantiateEntity is the spawn path used by seeding,
 * breeding and plant growth. Entities and tiles add themselves to these lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    static GameManager _instance;
    /// <summary>
    /// True only once _instance is set, which happens only inside the instance getter.
    /// </summary>
    public static bool isActive
    {
        get
        {
            return (_instance != null);
        }
    }

    public static GameManager instance
    {
        get
        {
            // Lazily finds an existing GameManager, or creates one on a new object that survives
            // scene loads.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameManager)) as GameManager;
                if (_instance == null)
                {
                    var obj = new GameObject("_GameManager");
                    DontDestroyOnLoad(obj);
                    _instance = obj.AddComponent<GameManager>();
                }
            }
            return _instance;
        }
    }

    //Prefabs
    public GameObject HerbivoreO;
    public GameObject PlantO;
    public GameObject CarnivoreO;

    //List of all living entities
    public List<Entity> Entities;
    public int entitesSize;
    public int herbCount, plantCount, carCount;

    //Reference to every map tile
    public List<mapTile> map;

    float time;

    // Use this for initialization
    void Start()
    {
        // Seeds 20 plants, 12 herbivores and 5 carnivores at random points in the square from -3.6
        // to 3.6 on each axis.
        for (int i = 0; i < 20; i++)
        {
            instantiateEntity((int)Type.Plant, new Vector2(Random.Range(-3.6f, 3.6f), Random.Range(-3.6f, 3.6f)), transform.rotation);
        }
        for (int j = 0; j < 12; j++)
        {
            instantiateEntity((int)Type.Herbivore, new Vector2(Random.Range(-3.6f, 3.6f), Random.Range(-3.6f, 3.6f)), transform.rotation);
        }
        for (int k = 0; k < 5; k++)
        {
            instantiateEntity((int)Type.Carnivore, new Vector2(Random.Range(-3.6f, 3.6f), Random.Range(-3.6f, 3.6f)), transform.rotation);
        }
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;

        entitesSize = Entities.Count;
        plantCount = 0;
        carCount = 0;
        herbCount = 0;
        for (int i = 0; i < map.Count; i++)
        {
            plantCount += map[i].plantCount;
            carCount += map[i].carnivoreCount;
            herbCount += map[i].herbivoreCount;
        }
    }

    public void instantiateEntity(int entityID, Vector2 pos, Quaternion rot)
    {
        // An id matching none of the three types spawns nothing. The spawned entity registers
        // itself in Entities from its own Start.
        if (entityID == (int)Type.Plant)
        {
            Instantiate(PlantO, pos, rot);
        }

        if (entityID == (int)Type.Herbivore)
        {
            Instantiate(HerbivoreO, pos, rot);
        }

        if (entityID == (int)Type.Carnivore)
        {
            Instantiate(CarnivoreO, pos, rot);
        }
    }
}
