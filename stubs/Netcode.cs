// Stand-in for Netcode for GameObjects: what src/ and the start call. One process plays
// one peer in a scene shared by all; an RPC runs at once.
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Netcode;

public class ServerRpcAttribute : System.Attribute { }

public class ClientRpcAttribute : System.Attribute { }

public class NetworkVariable<T>
{
    public T Value;

    public NetworkVariable(T value) => Value = value;
}

public class NetworkClient
{
    public NetworkObject PlayerObject;
}

public class NetworkManager
{
    public static NetworkManager Singleton = new();
    public Dictionary<ulong, NetworkClient> ConnectedClients = new();
    public ulong LocalClientId;
    public bool IsClient, IsHost;

    // This process is client 0 and the server.
    public void StartHost()
    {
        ConnectedClients.Clear();
        LocalClientId = 0;
        IsClient = IsHost = true;
    }

    public void DisconnectClient(ulong clientId)
    {
        Object.Destroy(ConnectedClients[clientId].PlayerObject.gameObject);
        ConnectedClients.Remove(clientId);
    }

    public void Shutdown() => ConnectedClients.Remove(LocalClientId);
}

public class NetworkObject : Component
{
    public ulong OwnerClientId;

    public void Spawn() => OwnerClientId = 0; // the server's

    public void SpawnAsPlayerObject(ulong clientId)
    {
        OwnerClientId = clientId;
        NetworkManager.Singleton.ConnectedClients[clientId] = new NetworkClient { PlayerObject = this };
    }
}

public class NetworkBehaviour : MonoBehaviour
{
    public bool IsClient => NetworkManager.Singleton.IsClient;
    public bool IsHost => NetworkManager.Singleton.IsHost;
    public bool IsOwner => OwnerClientId == NetworkManager.Singleton.LocalClientId;
    public ulong OwnerClientId => GetComponent<NetworkObject>().OwnerClientId;
}
