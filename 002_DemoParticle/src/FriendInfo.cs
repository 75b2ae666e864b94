using UnityEngine;

public class FriendInfo
{
    public string Name { get; protected internal set; }
    public bool IsOnline { get; protected internal set; }
    public string Room { get; protected internal set; }

    /// <summary>True if this friend is online and in a room.</summary>
    public bool IsInRoom { get { return this.IsOnline && !string.IsNullOrEmpty(this.Room); } }


    /// <summary>Simple format for "list online friends in room xyz" listings.</summary>
    public override string ToString()
    {
        return string.Format("{0}\t is: {1}", Name, !this.IsOnline ? "offline" : (this.IsInRoom) ? "playing" : "on master");
    }
}
