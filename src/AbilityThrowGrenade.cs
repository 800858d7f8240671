/*
 * On an "Ability1" press, turns the owner's character to face the ground point under the mouse. It
 * then asks the server to create the projectile prefab at the barrel's position and rotation, and
 * starts a cooldown shown on the "Ability1" text. The projectile is instantiated and spawned only
 * inside the server RPC, so it exists as a network object for all clients rather than as a local
 * copy.
 */
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;

public class AbilityThrowGrenade : NetworkBehaviour
{
    [SerializeField] private Transform barrel;
    [SerializeField] private GameObject projectilePrefab;

    [SerializeField]
    float cooldownTime = 3f;
    /// <summary>
    /// Time.time at which the next throw is allowed; 0 allows a throw straight away.
    /// </summary>
    float nextUsetime = 0;
    Text displayFirstAbilityCooldown;
    
    private void Awake()
    {
        displayFirstAbilityCooldown = GameObject.Find("Ability1").GetComponent<Text>();
    }

    private void Update()
    {
        if(IsClient && IsOwner)
        {
            if (Time.time > nextUsetime && IsFire())
            {
                Fire();
                nextUsetime = Time.time + cooldownTime;
            }

            float remains = nextUsetime - Time.time;

            if(remains > 0)
            {
                displayFirstAbilityCooldown.text = "Q - " + remains.ToString("#0.000") + "s";
            }
            else
            {
                displayFirstAbilityCooldown.text = "Q";
            }
        }
    }

    bool IsFire()
    {
        return Input.GetButtonDown("Ability1");
    }

    void Fire()
    {
        RaycastHit hit;

        if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100))
        {
            Vector3 newMovePosition = hit.point;

            MoveToClickPoint moveToClickPointComp = GetComponent<MoveToClickPoint>();

            // Setting the target's height to the character's own keeps the look direction
            // horizontal, so the character only turns about the vertical axis.
            newMovePosition.y = transform.position.y;

            Quaternion desiredRotation = Quaternion.LookRotation((newMovePosition - transform.position).normalized);

            // A Slerp with t of 1 returns the target rotation, so the turn is instant. It happens
            // before the barrel pose is read below.
            moveToClickPointComp.transform.rotation = Quaternion.Slerp(moveToClickPointComp.transform.rotation, desiredRotation, 1f);

            CreateProjectileServerRpc(barrel.position, barrel.rotation);
        }
    }

    [ServerRpc]
    void CreateProjectileServerRpc(Vector3 position, Quaternion rotation)
    {
        // Runs on the server; Spawn replicates the new clone to the connected clients.
        var clone = Instantiate(projectilePrefab, position, rotation);

        var networkObject = clone.GetComponent<NetworkObject>();
        networkObject.Spawn();
    }
}
