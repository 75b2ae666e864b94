/*
 * Builds the ecosystem scene and places plants, herbivores and carnivores on chosen tiles while
 * the manager is switched off. It then drives EngineHost frame by frame and checks tile tallies,
 * neighbour links, desirability, breeding, starvation, hovering and the counter text. Each test
 * begins and ends with EngineHost.Reset and seed 7, so runs repeat. Helpers turn seconds into
 * whole frames, poll a condition for up to a minute of game time, and find tiles by their object
 * names.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The ecosystem scene as the example builds it, run through the engine stand-in's frames.
public class EcosystemTests : System.IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts from an empty scene with the
    /// same random seed.
    /// </summary>
    public EcosystemTests() { EngineHost.Reset(); Random.seed = 7; }
    public void Dispose() { EngineHost.Reset(); }

    static void Run(float seconds)
    {
        // The seconds are rounded to a whole frame count. With FramesPerSecond at 30, Run(0.1f) is
        // 3 frames and Run(4.8f) is 144. A span under half a frame runs nothing.
        for (int i = 0; i < System.Math.Round(seconds * Program.FramesPerSecond); i++) EngineHost.Frame(1f / Program.FramesPerSecond);
    }

    static bool RunUntil(System.Func<bool> done)
    {
        // Stops after the first frame that makes done true, or after 60 seconds of frames. The
        // final call to done gives the outcome, so a timeout returns false.
        for (int i = 0; i < 60 * Program.FramesPerSecond && !done(); i++) EngineHost.Frame(1f / Program.FramesPerSecond);
        return done();
    }

    // The scene with the manager switched off, so that no random seeding happens: tests place entities.
    static GameManager Quiet()
    {
        GameManager m = EcosystemScene.Build();
        // The manager is switched off before any frame runs, so the only entities are the ones the
        // test places.
        m.enabled = false;
        return m;
    }

    static T Place<T>(GameManager m, global::Type kind, int x, int y, int count = 1) where T : Entity
    {
        // Every copy goes to the same point, the centre of tile (x, y) as TilePosition gives it,
        // so a count of 10 puts ten entities on one tile.
        for (int i = 0; i < count; i++) m.instantiateEntity((int)kind, EcosystemScene.TilePosition(x, y), Quaternion.identity);
        Object[] all = Object.FindObjectsOfType(typeof(T));
        // Returns the last T that FindObjectsOfType lists, and the tests use it as the one just
        // placed. With a count of 0 and no T in the scene, it returns null.
        return all.Length > 0 ? (T)all[all.Length - 1] : null;
    }

    /// <summary>
    /// Tiles are looked up by object name, so tile (-1, 0) is the object "Tile -1,0".
    /// </summary>
    static mapTile Tile(int x, int y) { return GameObject.Find("Tile " + x + "," + y).GetComponent<mapTile>(); }

    static void PointAt(Vector3 world) { Input.mousePosition = EcosystemScene.ScreenPoint(world); }

    [Fact]
    public void ManagerSeedsEntitiesTalliesTilesAndIsFoundOrMade()
    {
        GameManager m = EcosystemScene.Build();
        Run(0.1f);
        // The seeded scene holds 20 plants, 12 herbivores and 5 carnivores, 37 in all, which the
        // next assert checks against the manager's list.
        Assert.Equal(new[] { 20, 12, 5 }, new[] { m.plantCount, m.herbCount, m.carCount });
        Assert.Equal(37, m.Entities.Count);
        Assert.Same(m, GameManager.instance);
        EngineHost.Reset();
        // After Reset the first manager is gone, yet instance still yields an object named
        // _GameManager, so the property finds or makes one.
        Assert.Equal("_GameManager", GameManager.instance.name);
    }

    [Fact]
    public void TilesLinkCountAndEveryFiveSecondsGrowAndFeed()
    {
        GameManager m = Quiet();
        // A carnivore, an herbivore and ten plants on each corner.
        foreach (int x in new[] { -3, 3 })
            foreach (int y in new[] { -3, 3 })
            {
                Place<Plant>(m, global::Type.Plant, x, y, 10);
                Place<Herbivore>(m, global::Type.Herbivore, x, y);
                Place<Carnivore>(m, global::Type.Carnivore, x, y);
            }
        Run(0.1f);
        // The map is a 7 by 7 grid, running from -3 to 3 on each axis.
        Assert.Equal(49, m.map.Count);
        // Neighbours are listed in the order up, right, down, left.
        Assert.Equal(new[] { Tile(0, 1), Tile(1, 0), Tile(0, -1), Tile(-1, 0) }, Tile(0, 0).Neighbors);
        Assert.Equal(new[] { 10, 1, 1 }, new[] { Tile(3, 3).plantCount, Tile(3, 3).herbivoreCount, Tile(3, 3).carnivoreCount });
        // Plants die only when eaten; an herbivore with plants on its tile dies only when eaten.
        Object[] plants = Object.FindObjectsOfType(typeof(Plant)), herbivores = Object.FindObjectsOfType(typeof(Herbivore));
        // Waits until some original plant and some original herbivore are destroyed, since a
        // destroyed object converts to false. It also waits until the plants outnumber the
        // surviving originals, which only growth can bring about.
        Assert.True(RunUntil(() =>
            System.Array.Exists(plants, p => !p) &&
            System.Array.Exists(herbivores, h => !h) &&
            Object.FindObjectsOfType(typeof(Plant)).Length > System.Array.FindAll(plants, p => p).Length));
    }

    [Fact]
    public void EntityTakesTheTileItEntersAndLeavesTheOneItExits()
    {
        GameManager m = Quiet();
        Plant p = Place<Plant>(m, global::Type.Plant, 0, 0);
        Run(0.1f);
        Assert.Same(Tile(0, 0), p.currentTile);
        Assert.Contains(p, Tile(0, 0).Entities);
        // Moving the transform alone is enough: the following frames update currentTile, mapLoc
        // and the entity lists of both tiles.
        p.transform.position = EcosystemScene.TilePosition(1, 0);
        Run(0.1f);
        Assert.Same(Tile(1, 0), p.currentTile);
        Assert.Equal(1f, p.mapLoc.x);
        Assert.DoesNotContain(p, Tile(0, 0).Entities);
        Assert.Contains(p, Tile(1, 0).Entities);
    }

    [Fact]
    public void HerbivoreSeeksTheBetterTileAndBreedsThere()
    {
        GameManager m = Quiet();
        Place<Plant>(m, global::Type.Plant, 0, 0, 3);
        Place<Plant>(m, global::Type.Plant, 1, 0, 8);
        Herbivore h = Place<Herbivore>(m, global::Type.Herbivore, 0, 0);
        Place<Herbivore>(m, global::Type.Herbivore, 1, 0, 2);
        // The herbivore starts on the 3-plant tile. It must end within 0.01 of the centre of the
        // 8-plant tile, and the herbivores must rise above the three placed.
        Assert.True(RunUntil(() => h.currentTile == Tile(1, 0)
            && Vector2.Distance(h.transform.position, EcosystemScene.TilePosition(1, 0)) < 0.01f
            && Object.FindObjectsOfType(typeof(Herbivore)).Length > 3));
        Assert.True(System.Array.Exists(Object.FindObjectsOfType(typeof(Herbivore)), o => ((Herbivore)o).hasBreeded));
    }

    [Fact]
    public void HoverReddensAndDescribesWhatIsUnderTheMouse()
    {
        GameManager m = Quiet();
        Herbivore h = Place<Herbivore>(m, global::Type.Herbivore, 1, 1);
        Text tex = Object.FindObjectOfType<DebugSelection>().tex;
        PointAt(h.transform.position);
        Run(0.1f);
        // Only the hovered entity turns red, while the tile beneath it stays white.
        Assert.Equal(Color.red, h.spriteRenderer.color);
        Assert.Equal(Color.white, Tile(1, 1).spriteRenderer.color);
        Assert.StartsWith("Map Location: (1, 1)", tex.text);
        Assert.EndsWith("Current State: Seeking", tex.text);
        PointAt(EcosystemScene.TilePosition(-1, -1));
        Run(0.1f);
        Assert.Equal(Color.red, Tile(-1, -1).spriteRenderer.color);
        Assert.StartsWith("Coordinates: (-1, -1)", tex.text);
        // A point left of the map is over neither a tile nor an entity, and that empties the text.
        PointAt(new Vector3(-6, 0, 0));
        Run(0.1f);
        Assert.Equal("", tex.text);
    }

    [Fact]
    public void CounterWritesCountsTimeAndFps()
    {
        EcosystemScene.Build();
        Run(1f);
        Text tex = GameObject.Find("EntityCounter").GetComponent<Text>();
        // The counts come from the seeded scene, and one second of frames at 30 a second gives the
        // time and rate shown.
        Assert.Equal("Plant Count: 20\nHerbivore Count: 12\nCarnivore Count: 5\nTime run: 1.00\nFPS: 30.00", tex.text);
    }

    [Theory]
    [InlineData(0, 1, 0, 0f, 0.9f)]
    [InlineData(3, 2, 0, 0.3f, 0.6f)]
    [InlineData(12, 5, 0, 0.75f, 1f)]
    [InlineData(2, 3, 1, 0f, 1f)]
    [InlineData(0, 4, 3, 0f, 0.1f)]
    public void DesirabilityFollowsTheCounts(int plants, int herbivores, int carnivores, float herb, float car)
    {
        GameManager m = Quiet();
        Place<Plant>(m, global::Type.Plant, 0, 0, plants);
        Place<Herbivore>(m, global::Type.Herbivore, 0, 0, herbivores);
        Place<Carnivore>(m, global::Type.Carnivore, 0, 0, carnivores);
        Run(0.1f);
        // Each row puts its counts on tile (0, 0) of an otherwise empty map, and the values are
        // compared to three decimal places.
        Assert.Equal(herb, Tile(0, 0).herbDesirability, 3);
        Assert.Equal(car, Tile(0, 0).carDesirability, 3);
    }

    [Theory]
    [InlineData(global::Type.Herbivore, 1, 2, States.Seek)]
    [InlineData(global::Type.Herbivore, 2, 2, States.Breed)]
    [InlineData(global::Type.Herbivore, 3, 2, States.Breed)]
    [InlineData(global::Type.Herbivore, 4, 2, States.Seek)]
    [InlineData(global::Type.Herbivore, 2, 1, States.Seek)]
    [InlineData(global::Type.Carnivore, 1, 0, States.Seek)]
    [InlineData(global::Type.Carnivore, 3, 0, States.Breed)]
    [InlineData(global::Type.Carnivore, 4, 0, States.Seek)]
    public void AnimalsBreedOnlyAtTheirThresholds(global::Type kind, int animals, int plants, States state)
    {
        GameManager m = Quiet();
        Place<Plant>(m, global::Type.Plant, 0, 0, plants);
        // In these rows herbivores breed only at 2 or 3 with at least 2 plants, and carnivores
        // only at 3. Only the last animal placed is checked, with the expected state cast to int
        // to match getState.
        Entity e = kind == global::Type.Herbivore ? (Entity)Place<Herbivore>(m, kind, 0, 0, animals) : Place<Carnivore>(m, kind, 0, 0, animals);
        Run(0.1f);
        Assert.Equal((int)state, e is Herbivore ? ((Herbivore)e).getState() : ((Carnivore)e).getState());
    }

    [Theory]
    [InlineData(global::Type.Herbivore, 4.8f, 5.3f)]
    [InlineData(global::Type.Carnivore, 14.8f, 15.3f)]
    public void AnimalsStarveAfterTheirTimeWithoutFood(global::Type kind, float alive, float dead)
    {
        GameManager m = Quiet();
        Entity e = kind == global::Type.Herbivore ? (Entity)Place<Herbivore>(m, kind, 0, 0) : Place<Carnivore>(m, kind, 0, 0);
        // A lone animal with no plants or prey must still be alive here.
        Run(alive);
        Assert.True(e);
        Run(dead - alive);
        // Run(dead - alive) adds the remaining half second, after which the destroyed entity
        // converts to false.
        Assert.False(e);
    }

    [Theory]
    [InlineData(-3, -3, true, true, false, false)]
    [InlineData(3, 0, true, false, true, true)]
    [InlineData(0, 3, false, true, true, true)]
    public void TilesOnTheEdgeLackTheirOutsideNeighbours(int x, int y, bool up, bool right, bool down, bool left)
    {
        Quiet();
        Run(0.1f);
        // A missing neighbour is a null entry, which converts to false, so corner (-3, -3) lacks
        // its down and left neighbours.
        Assert.Equal(new[] { up, right, down, left }, Tile(x, y).Neighbors.ConvertAll(n => (bool)n).ToArray());
    }
}
