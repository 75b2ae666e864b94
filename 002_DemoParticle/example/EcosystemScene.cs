/*
 * Builds the ecosystem scene in code and returns its GameManager: an orthographic camera, three
 * entity prefabs registered through EngineHost.Prefab and handed to the manager, a 7x7 grid of
 * tagged land tiles and two UI Texts. Program.Run calls FollowWithMouse before every frame.
 * FollowWithMouse points the mouse at a kind of object that changes each second, using ScreenPoint
 * to turn the object's world position into screen pixels.
 */
using UnityEngine;
using UnityEngine.UI;

// The ecosystem scene, built in code: a camera, the manager with its three prefabs, a 7x7 grid of
// tiles and the two Texts.
public static class EcosystemScene
{
    public const float TileSize = 1.28f;

    public static GameManager Build()
    {
        var cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        Camera camera = cam.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5;

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.PlantO = Prefab("Plant", 0.3f, typeof(Plant));
        manager.HerbivoreO = Prefab("Herbivore", 0.4f, typeof(Herbivore));
        manager.CarnivoreO = Prefab("Carnivore", 0.5f, typeof(Carnivore));

        // x and y each run from -3 to 3, so the 49 tiles span -3.84 to 3.84 on each axis, with
        // tile (0, 0) under the camera.
        for (int x = -3; x <= 3; x++)
            for (int y = -3; y <= 3; y++)
            {
                var tile = new GameObject("Tile " + x + "," + y);
                tile.tag = "Land";
                tile.transform.position = TilePosition(x, y);
                tile.AddComponent<SpriteRenderer>();
                tile.AddComponent<BoxCollider2D>().size = new Vector2(TileSize, TileSize);
                tile.AddComponent<mapTile>();
            }

        var counter = new GameObject("EntityCounter");
        counter.AddComponent<Text>();
        counter.AddComponent<UIEntityCounter>();
        var selection = new GameObject("DebugSelection");
        selection.AddComponent<DebugSelection>().tex = selection.AddComponent<Text>();
        return manager;
    }

    // Where tile (x, y) lies; its coords, position / 1.28, come out whole.
    public static Vector2 TilePosition(int x, int y) { return new Vector2(x * TileSize, y * TileSize); }

    static GameObject Prefab(string kind, float size, System.Type script)
    {
        GameObject go = EngineHost.Prefab(new GameObject(kind));
        go.tag = kind;
        go.AddComponent<SpriteRenderer>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = true;
        // Plants get no AI, so they never steer; each animal prefab gets its AI before its own
        // script.
        if (script != typeof(Plant)) go.AddComponent<AI>();
        go.AddComponent(script);
        return go;
    }

    static readonly System.Type[] hovered = { typeof(Herbivore), typeof(Carnivore), typeof(Plant), typeof(mapTile) };
    static Component target;

    // The host's hand on the mouse: each second it follows another kind of thing, as a person would.
    public static void FollowWithMouse()
    {
        // At 30 frames a second, frame 75 gives 75 / 30 = 2, and 2 % 4 = 2, so Plant is followed
        // during the third second; the four kinds repeat every four seconds.
        System.Type kind = hovered[Time.frameCount / Program.FramesPerSecond % hovered.Length];
        if (!target || target.GetType() != kind)
        {
            Object[] found = Object.FindObjectsOfType(kind);
            // A new target is picked only when the kind changes or the old target has been
            // destroyed. It is the middle element of the found array, and when nothing is found
            // the mouse stays where it was.
            target = found.Length > 0 ? (Component)found[found.Length / 2] : null;
        }
        if (target) Input.mousePosition = ScreenPoint(target.transform.position);
    }

    public static Vector3 ScreenPoint(Vector3 world)
    {
        Camera cam = Camera.main;
        float h = cam.orthographicSize, aspect = (float)Screen.width / Screen.height;
        Vector3 d = world - cam.transform.position;
        // The camera's centre maps to half the screen's width and height, and a point at d.y = h,
        // the top edge of the view, maps to Screen.height.
        return new Vector3((d.x / (h * aspect) + 1) / 2 * Screen.width, (d.y / h + 1) / 2 * Screen.height, 0);
    }
}
