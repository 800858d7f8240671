/*
 * Drives the owning player's character: it places the character on spawn, sends its NavMeshAgent
 * to the right-clicked ground point, shows its health and ends the match. Health and match state
 * live in network variables that server RPCs write. When the owner's health falls to 0 or below,
 * the server sets this player's gameOver to 2 and every other player's to 1. Each owner client
 * that then sees a nonzero gameOver loads the defeat or victory scene.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Unity.Netcode;
using System.Collections.Generic;

public class MoveToClickPoint : NetworkBehaviour
{
    public NavMeshAgent agent;
    /// <summary>
    /// Starts at 2000, which is also the cap Grenade applies when it changes this value.
    /// </summary>
    [SerializeField] public NetworkVariable<float> networkPlayerHealth = new NetworkVariable<float>(2000);
    /// <summary>
    /// 0 means the match is running, 1 means an opponent lost and 2 means this player lost.
    /// </summary>
    [SerializeField] public NetworkVariable<int> gameOver = new NetworkVariable<int>(0);
    [SerializeField] GameObject healthDisplay;
    /// <summary>
    /// Count of connected clients, as last written by the server in GetPlayersCountServerRpc.
    /// </summary>
    NetworkVariable<int> playersCount = new NetworkVariable<int>(0);

    private void Start()
    {
        if (IsClient && IsOwner)
        {
            agent = GetComponent<NavMeshAgent>();
            healthDisplay = GameObject.Find("HealthText");
            
            GetPlayersCountServerRpc(OwnerClientId);

            // A count of one places the player at x = 6; any other count places the player at x =
            // -6.
            if(playersCount.Value == 1)
            {
                transform.position = new Vector3(6, 0, 0);
            }
            else
            {
                transform.position = new Vector3(-6, 0, 0);
            }
            
            CameraController.Instance.FollowPlayer(transform);
        }
    }

    private void Update()
    {
        if (IsClient && IsOwner)
        {
            float currentHealth = networkPlayerHealth.Value;

            if(currentHealth <= 0)
            {
                // Both RPCs are sent on every frame while health stays at or below 0. Each checks
                // health again on the server and does nothing if it is positive.
                SetGameOverServerRpc(OwnerClientId);
                SetGameOverForOpponentServerRpc(OwnerClientId);
            }

            if(gameOver.Value != 0)
            {
                GetPlayersCountServerRpc(OwnerClientId);
                // A host with more than one connected client skips the scene change and the rest
                // of Update for this frame.
                if (IsHost && playersCount.Value > 1)
                {
                    Debug.Log(playersCount.Value);
                    return;
                }
                ResolveGameOver();
            }

            healthDisplay.GetComponent<Text>().text = "Health: " + currentHealth.ToString();

            RaycastHit hit;

            if (Input.GetMouseButtonDown(1) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100))
            {
                agent.destination = hit.point;
            }
        }
    }

    [ServerRpc]
    public void GetPlayersCountServerRpc(ulong clientId)
    {
        MoveToClickPoint moveToClickPoint = NetworkManager.Singleton.ConnectedClients[OwnerClientId].PlayerObject.GetComponent<MoveToClickPoint>();
        // The count is stored on the player object of this component's owner.
        moveToClickPoint.playersCount.Value = NetworkManager.Singleton.ConnectedClients.Count;
    }

    [ServerRpc]
    public void SetGameOverForOpponentServerRpc(ulong clientId)
    {
        if (networkPlayerHealth.Value > 0)
        {
            return;
        }

        foreach (KeyValuePair<ulong, NetworkClient> entry in NetworkManager.Singleton.ConnectedClients)
        {
            // Every player object whose owner differs from this one gets 1, which ResolveGameOver
            // turns into the victory scene.
            if (entry.Key != OwnerClientId)
            {
                MoveToClickPoint moveToClickPoint = entry.Value.PlayerObject.GetComponent<MoveToClickPoint>();
                moveToClickPoint.gameOver.Value = 1;
            }
        }
    }

    [ServerRpc]
    public void SetGameOverServerRpc(ulong clientId)
    {
        if (networkPlayerHealth.Value > 0)
        {
            return;
        }

        MoveToClickPoint moveToClickPoint = NetworkManager.Singleton.ConnectedClients[OwnerClientId].PlayerObject.GetComponent<MoveToClickPoint>();
        // The owner's own player object gets 2, which ResolveGameOver turns into the defeat scene.
        moveToClickPoint.gameOver.Value = 2;
    }

    public void ResolveGameOver()
    {
        if(gameOver.Value == 2)
        {
            SceneManager.LoadScene("DefeatScene");
        }
        else
        {
            SceneManager.LoadScene("VictoryScene");
        }

        // Only non-host clients shut down their network session after loading the result scene;
        // the host keeps running.
        if (!IsHost)
        {
            NetworkManager.Singleton.Shutdown();
        }
    }
}
