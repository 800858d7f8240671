/*
 * Flies in a straight line along its facing from the moment it starts. On its owner's client it
 * reacts to the first trigger it enters. A "Player"-tagged object loses 300 health through a
 * server RPC. The grenade is then destroyed, and an explosion prefab is instantiated and spawned
 * at its position.
 */
using UnityEngine;
using Unity.Netcode;

public class Grenade : NetworkBehaviour
{
    [SerializeField] private float velocity = 100f;
    [SerializeField] private GameObject explosionPrefab;
    private Rigidbody rb;

    private void Awake()
    {
        rb = GetComponent <Rigidbody>();   
    }

    private void Start()
    {
        // Velocity is set only once, so the speed is the velocity field in units per second along
        // the spawn facing.
        rb.velocity = transform.forward * velocity;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (IsClient && IsOwner)
        {
            if (isPlayer(other.gameObject))
            {
                UpdateHealthServerRpc(-300, other.GetComponent<NetworkObject>().OwnerClientId);
            }

            // Destroy takes effect at the end of the frame, so transform.position is still valid
            // inside CreateExplosionEffect.
            Destroy(this.gameObject);
            CreateExplosionEffect();
        }
    }

    void CreateExplosionEffect()
    {
        var clone = Instantiate(explosionPrefab, transform.position, Quaternion.identity);

        var networkObject = clone.GetComponent<NetworkObject>();
        networkObject.Spawn();
    }

    [ServerRpc]
    public void UpdateHealthServerRpc(int heal, ulong clientId)
    {
        MoveToClickPoint moveToClickPoint = NetworkManager.Singleton.ConnectedClients[clientId].PlayerObject.GetComponent<MoveToClickPoint>();

        var newHealth = heal + moveToClickPoint.networkPlayerHealth.Value;
        // The result is capped at 2000, the starting health. For example, 1900 + 300 gives 2000
        // and 500 - 300 gives 200.
        moveToClickPoint.networkPlayerHealth.Value = Mathf.Min(newHealth, 2000);
    }

    public bool isPlayer(GameObject _go)
    {
        return _go.CompareTag("Player");
    }
}
