/*
 * Teleports the owning player's character to the ground point under the mouse when "Ability2" is
 * pressed, then blocks the ability for a cooldown and shows the time left on the "Ability2" UI
 * text. Only the owner client acts in Update. The blink sound goes from a server RPC to a client
 * RPC so that every client plays it.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity.Netcode;

public class AbilityBlink : NetworkBehaviour
{
    /// <summary>
    /// Time.time at which the ability can be used again; the 0 start lets the first press work at
    /// once.
    /// </summary>
    float nextUsetime = 0;
    Text displaySecondAbilityCooldown;

    [SerializeField]
    float cooldownTime = 9f;

    private void Awake()
    {
        displaySecondAbilityCooldown = GameObject.Find("Ability2").GetComponent<Text>();
    }

    private void Update()
    {
        if(IsClient && IsOwner)
        {
            if (Time.time > nextUsetime && IsBlink())
            {
                Blink();
                nextUsetime = Time.time + cooldownTime;
            }

            // The display counts down from the cooldown, e.g. 2.5 seconds left shows "W - 2.500s".
            float remains = nextUsetime - Time.time;

            if(remains > 0)
            {
                displaySecondAbilityCooldown.text = "W - " + remains.ToString("#0.000") + "s";
            }
            else
            {
                displaySecondAbilityCooldown.text = "W";
            }
        }
    }

    private bool IsBlink()
    {
        return Input.GetButtonDown("Ability2");
    }

    private void Blink()
    {
        RaycastHit hit;

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100))
        {
            PlayBlinkSoundServerRpc();
            Vector3 newMovePosition = hit.point;

            MoveToClickPoint moveToClickPointComp = GetComponent<MoveToClickPoint>();

            // The NavMeshAgent's destination is reset to the same point so the agent does not walk
            // back toward its old target.
            moveToClickPointComp.transform.position = newMovePosition;
            moveToClickPointComp.agent.destination = newMovePosition;
        }
    }

    [ServerRpc]
    void PlayBlinkSoundServerRpc()
    {
        PlayBlinkSoundClientRpc();
    }

    [ClientRpc]
    void PlayBlinkSoundClientRpc()
    {
        GameObject.Find("Arena").GetComponent<AudioSource>().Play();
    }
}
