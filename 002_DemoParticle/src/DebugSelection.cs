/*
 * Shows details of whatever is under the mouse in a UI Text, every frame. A zero-length raycast at
 * the cursor's world point finds the collider, and its tag decides which component is read.
 * Herbivores and carnivores show location, target tile, remaining starvation time, bred flag and
 * state. Plants show location. Land tiles show coordinates, per-type counts and both desirability
 * scores. No hit clears the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugSelection : MonoBehaviour
{

    public Text tex;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

        if (!hit)
        {
            tex.text = string.Empty;
            return;
        }

        if (hit)
        {
            // The tag must match the component on the object, otherwise GetComponent returns null
            // and the field reads below throw.
            if (hit.collider.tag == "Herbivore")
            {
                Herbivore curEntity = hit.collider.GetComponent<Herbivore>();

                tex.text = "Map Location: (" + curEntity.mapLoc.x + ", " + curEntity.mapLoc.y + ")";
                if (curEntity.targetTile)
                {
                    tex.text += "\nTarget Tile: (" + curEntity.targetTile.coords.x + ", " + curEntity.targetTile.coords.y + ")";
                }
                // Shows the seconds left before starvation, matching Herbivore's 5-second limit;
                // e.g. deathTime 1.5 displays 3.5.
                tex.text += "\nDeath Time: " + (5 - curEntity.deathTime) + "\nHas Breeded: " + curEntity.hasBreeded;

                // States other than Seek and Breed add no state line.
                if (curEntity.getState() == (int)States.Seek)
                {
                    tex.text += "\nCurrent State: Seeking";
                }

				if (curEntity.getState() == (int)States.Breed)
                {
                    tex.text += "\nCurrent State: Breeding";
                }

            }

            else if (hit.collider.tag == "Carnivore")
            {
                Carnivore curEntity = hit.collider.GetComponent<Carnivore>();

                tex.text = "Map Location: (" + curEntity.mapLoc.x + ", " + curEntity.mapLoc.y + ")";
                if (curEntity.targetTile)
                {
                    tex.text += "\nTarget Tile: (" + curEntity.targetTile.coords.x + ", " + curEntity.targetTile.coords.y + ")";
                }
                // Carnivores starve after 15 seconds, so deathTime 4.2 displays 10.8.
                tex.text += "\nDeath Time: " + (15 - curEntity.deathTime) + "\nHas Breeded: " + curEntity.hasBreeded;

                if (curEntity.getState() == (int)States.Seek)
                {
                    tex.text += "\nCurrent State: Seeking";
                }

				if (curEntity.getState() == (int)States.Breed)
                {
                    tex.text += "\nCurrent State: Breeding";
                }
            }
            else if (hit.collider.tag == "Plant")
            {
                Plant curEntity = hit.collider.GetComponent<Plant>();

                tex.text = "Map Location: (" + curEntity.mapLoc.x + ", " + curEntity.mapLoc.y + ")";
            }
            else if (hit.collider.tag == "Land")
            {
                mapTile curEntity = hit.collider.GetComponent<mapTile>();

                // These counts are the ones the tile recomputed in its own Update through
                // calcHerbDesire.
                tex.text = "Coordinates: (" + curEntity.coords.x + ", " + curEntity.coords.y +
                ")\nEntites count: " + curEntity.Entities.Count + "\nPlant Count: " + curEntity.plantCount
                + "\nHerbivore Count: " + curEntity.herbivoreCount;

                tex.text += "\nCarnivore Count: " + curEntity.carnivoreCount +
                "\nHerbivore Desire: " + curEntity.herbDesirability + "\nCarnivore Desire: " + curEntity.carDesirability;
            }
        }
    }
}
