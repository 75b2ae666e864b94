/*
 * Declares enumerations for cloud region, connection state, authentication, join and matchmaking
 * modes, rigidbody and transform serialization choices, log level, targets and view
 * synchronization; none holds logic.
 */
using UnityEngine;


public enum CloudServerRegion
{
EU, 
US, 
Asia, 
Japan
}

public enum ConnectionState
{
Disconnected, 
Connecting, 
Connected, 
Disconnecting, 
InitializingApplication
}

/// <summary>
/// Byte-backed with explicit values, so None takes 255, the largest byte value.
/// </summary>
public enum CustomAuthenticationType : byte
{
Custom = 0, 
Steam = 1, 
Facebook = 2, 
None = 255
}

/// <summary>
/// Without an access modifier this enum is internal to its assembly.
/// </summary>
enum JoinType : int
{
CreateGame, 
JoinGame, 
JoinRandomGame
}

public enum MatchmakingMode : byte
{
FillRoom, 
SerialMatching, 
RandomMatching
}

public enum OnSerializeRigidBody
{
OnlyVelocity, 
OnlyAngularVelocity, 
All
}

public enum OnSerializeTransform
{
OnlyPosition, 
OnlyRotation, 
OnlyScale, 
PositionAndRotation, 
All
}

public enum PhotonLogLevel
{
ErrorsOnly, 
Informational, 
Full
}

public enum PhotonTargets
{
All, 
Others, 
MasterClient, 
AllBuffered, 
OthersBuffered
}

public enum ViewSynchronization
{
Off, 
ReliableDeltaCompressed, 
Unreliable
}
