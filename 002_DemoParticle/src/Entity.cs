/*
 * Base for every simulated creature and plant. It tracks which map tile the entity stands on
 * through 2D trigger events with Land colliders, while subclasses supply Start and Update.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Entity : MonoBehaviour
{

    public Vector2 mapLoc;

    public mapTile currentTile;

    public SpriteRenderer spriteRenderer;

    public GameManager Manager;

    //Start is called once for every entity
    protected abstract void Start();

    //Update is called once per frame for every entity
    protected abstract void Update();

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Land")
        {
            // Leaves the old tile's list before joining the new one, so the entity is listed only
            // on the tile it last entered.
            if (currentTile)
            {
                currentTile.GetComponent<mapTile>().Entities.Remove(this);
                currentTile = null;

            }
            mapTile newTile = other.gameObject.GetComponent<mapTile>();
            currentTile = newTile;
            mapLoc = newTile.coords;
            if (!newTile.Entities.Contains(this))
            {
                newTile.Entities.Add(this);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // currentTile and mapLoc are not cleared on exit and keep naming this tile until another
        // Land trigger is entered.
        if (other.tag == "Land")
        {
            mapTile newTile = other.gameObject.GetComponent<mapTile>();
            newTile.Entities.Remove(this);
        }
    }
}
