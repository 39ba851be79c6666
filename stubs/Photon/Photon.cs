// Stand-in for Photon PUN classic: one local client and its server in this process.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToPhoton() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnConnectionFail(DisconnectCause cause) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
    }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}

public enum PhotonTargets { All, OthersBuffered }

public enum DisconnectCause { DisconnectByServerTimeout }

public class PunRPC : System.Attribute { }

public class TypedLobby { }

public class RoomOptions
{
    public byte MaxPlayers;
}

public class PhotonPlayer
{
    static int lastId;

    public PhotonPlayer(string nickName) { NickName = nickName; ID = ++lastId; }

    public int ID { get; }
    public string NickName;
    public bool IsMasterClient => PhotonNetwork.room?.masterId == ID;
}

public class Room
{
    internal int masterId;

    public int MaxPlayers { get; internal set; }
    public int playerCount { get; internal set; }
    public Hashtable CustomProperties { get; } = new();

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (KeyValuePair<object, object> p in propertiesToSet)
        {
            CustomProperties[p.Key] = p.Value;
        }
    }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public PhotonPlayer owner;
    public int ownerId => owner.ID;
    public bool isMine => owner == PhotonNetwork.player;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // Only All is delivered, straight to this object's scripts. Other targets are dropped,
        // whereas PUN sends them to the other clients in the room.
        if (target == PhotonTargets.All)
        {
            Host.Send(gameObject, methodName, parameters);
        }
    }
}

public static class PhotonNetwork
{
    static bool connected;

    public static PhotonPlayer player { get; } = new("");
    public static Room room { get; private set; }
    public static string playerName { get => player.NickName; set => player.NickName = value; }
    public static bool isMasterClient => player.IsMasterClient;

    public static bool ConnectUsingSettings(string gameVersion)
    {
        // Connecting here is immediate: both callbacks reach every live script before this
        // returns, whereas PUN connects in the background and calls them later.
        connected = true;
        Host.SendAll("OnConnectedToPhoton");
        Host.SendAll("OnConnectedToMaster");
        return true;
    }

    public static void Disconnect()
    {
        room = null;
        connected = false;
        Host.SendAll("OnDisconnectedFromPhoton");
    }

    // No other client is in this process, so no open room is there to join.
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (connected)
        {
            Host.SendAll("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
        }
        return connected;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (connected)
        {
            // The room exists at once, with this player as master and sole member, and
            // OnJoinedRoom comes before CreateRoom returns; PUN creates the room on the server
            // first.
            room = new Room { MaxPlayers = roomOptions.MaxPlayers, masterId = player.ID, playerCount = 1 };
            Host.SendAll("OnJoinedRoom");
        }
        return connected;
    }

    public static void LoadLevel(string levelName) => Host.LoadScene(levelName);

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) => InstantiateAs(player, prefabName, position, rotation);

    // The host's part: a second player in the room and what it does; the other clients are not in this process.
    public static PhotonPlayer JoinRemote(string nickName)
    {
        if (room.playerCount >= room.MaxPlayers)
        {
            return null;
        }
        room.playerCount++;
        return new PhotonPlayer(nickName);
    }

    public static void SetMasterClient(PhotonPlayer masterClientPlayer) => room.masterId = masterClientPlayer.ID;

    public static GameObject InstantiateAs(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject go = Host.Clone((GameObject)Resources.Load(prefabName), position, rotation);
        go.GetComponent<PhotonView>().owner = owner;
        Host.Wake(go);
        return go;
    }
}
