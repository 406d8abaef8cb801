// Stand-in for Netcode for GameObjects: this one process's side of a session, with no transport
// and no other peer. A start spawns the player; Shutdown ends the session.
using System.Linq;
using UnityEngine;

namespace Unity.Netcode
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool IsOwner { get; internal set; }
        public ulong OwnerClientId { get; internal set; }

        public virtual void OnNetworkSpawn() { }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton { get; private set; }
        public GameObject PlayerPrefab;
        public bool IsServer { get; private set; }
        public bool IsClient { get; private set; }

        void Awake()
        {
            Singleton = this;
        }

        // Server only: the player is a remote client's.
        public bool StartServer() => Spawn(true, false, 1);

        // Server and client: the player is owned here, as client 0.
        public bool StartHost() => Spawn(true, true, 0);

        public bool StartClient() => Spawn(false, true, 1);

        public void Shutdown()
        {
            IsServer = IsClient = false;
            PlayerPrefab.SetActive(false);
        }

        bool Spawn(bool server, bool client, ulong clientId)
        {
            IsServer = server;
            IsClient = client;
            PlayerPrefab.SetActive(true);
            foreach (var behaviour in PlayerPrefab.ComponentsBelow().OfType<NetworkBehaviour>())
            {
                behaviour.IsOwner = client;
                behaviour.OwnerClientId = clientId;
                behaviour.OnNetworkSpawn();
            }
            return true;
        }
    }
}
