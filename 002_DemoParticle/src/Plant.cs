/*
 * A stationary entity that registers with the GameManager, turns red under the mouse, and is
 * removed through getEaten when a tile's eatPlant selects it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Plant : Entity
{

    // Use this for initialization
    protected override void Start()
    {
        Manager = FindObjectOfType<GameManager>();
        Manager.Entities.Add(this);

        spriteRenderer = GetComponent<SpriteRenderer>();

    }

    // Update is called once per frame
    override protected void Update()
    {
        if (Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider == GetComponent<Collider2D>())
            {
                spriteRenderer.color = Color.red;
            }
            else {
                spriteRenderer.color = Color.white;
        }

    }

    /// <summary>
    /// Unlinks from both the tile list and the global list before destroying, so counting loops
    /// stop seeing it at once.
    /// </summary>
    public void getEaten()
    {
        currentTile.Entities.Remove(this);
        Manager.Entities.Remove(this);
        if (gameObject)
        {
            Destroy(gameObject);
        }
    }
}
