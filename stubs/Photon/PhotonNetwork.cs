// Stands in for Photon Unity Networking (PUN classic): there is no Photon cloud here, so the
// client is never connected; connecting, rooms and events all answer "not done".

public enum CloudRegionCode
{
    cn
}

public enum DisconnectCause
{
}

public struct PhotonMessageInfo
{
}

public class PhotonPlayer
{
}

public class RoomInfo
{
    public string Name { get; private set; }
}

public class RoomOptions
{
    public byte MaxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RaiseEventOptions
{
    public static readonly RaiseEventOptions Default = new RaiseEventOptions();
}

public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);

    // Never raised: no event arrives without a connection.
    public static EventCallback OnEventCall;

    public static bool autoJoinLobby = true;

    public static bool isMessageQueueRunning = true;

    public static bool connectedAndReady
    {
        get { return false; }
    }

    public static bool inRoom
    {
        get { return false; }
    }

    public static PhotonPlayer[] playerList
    {
        get { return new PhotonPlayer[0]; }
    }

    /// <summary>
    /// Always returns false without trying to connect, unlike PUN, which starts connecting. So
    /// connectedAndReady (always false here) never turns true, and no Photon callback or event
    /// follows.
    /// </summary>
    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        return false;
    }

    public static void Disconnect()
    {
    }

    public static bool Reconnect()
    {
        return false;
    }

    public static bool ReconnectAndRejoin()
    {
        return false;
    }

    public static RoomInfo[] GetRoomList()
    {
        return new RoomInfo[0];
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return false;
    }

    public static bool JoinRoom(string roomName)
    {
        return false;
    }

    public static bool ReJoinRoom(string roomName)
    {
        return false;
    }

    public static bool LeaveRoom()
    {
        return false;
    }

    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        return false;
    }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : System.Collections.Generic.Dictionary<object, object>
    {
    }

    public class OperationResponse
    {
    }
}
