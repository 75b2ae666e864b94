// Stands in for the networking library's game server, in process: rooms matched by game version,
// the actor numbers of the players in them, the buffered RPCs, and the server's clock.
using System;
using System.Collections.Generic;

public class PhotonRoom
{
    public string name, version;
    public bool open = true;
    public readonly List<int> actors = new List<int>();
    // viewID, method name, arguments of each buffered RPC.
    public readonly List<object[]> buffered = new List<object[]>();
    int lastActor;

    public int masterActor { get { return actors.Count == 0 ? -1 : actors[0]; } }
    internal int Join() { actors.Add(++lastActor); return lastActor; }
}

public static class PhotonServer
{
    public static readonly List<PhotonRoom> rooms = new List<PhotonRoom>();
    // The server's clock started at another moment than this machine's.
    static int clockSkew = new Random().Next(1000000);

    public static int Now { get { return Environment.TickCount + clockSkew; } }
    // The host moves the server's clock, as a clock drifting apart would.
    public static void AdvanceClock(int milliseconds) { clockSkew += milliseconds; }

    internal static PhotonRoom JoinRandom(string version) { return rooms.Find(r => r.open && r.version == version); }

    internal static PhotonRoom Create(string name, string version)
    {
        if (name == null) name = Guid.NewGuid().ToString();
        if (rooms.Exists(r => r.name == name)) return null;
        var room = new PhotonRoom { name = name, version = version };
        rooms.Add(room);
        return room;
    }

    internal static void Leave(PhotonRoom room, int actor)
    {
        room.actors.Remove(actor);
        if (room.actors.Count == 0) rooms.Remove(room);
    }
}
