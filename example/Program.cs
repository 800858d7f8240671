// The start: does the Unity player's part and plays each job once.
using Cinemachine;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Program
{
    /// <summary>
    /// Rebuilds the scene on each call, because LoadScene empties the object list. StartHost runs
    /// before AddPlayer(0) because it clears the client table and makes this process client 0,
    /// which then owns that player. The last one-frame Play gives every new component its Awake and
    /// Start.
    /// </summary>
    public static MoveToClickPoint Arena()
    {
        SceneManager.LoadScene("Arena");
        var arena = new GameObject("Arena");
        arena.transform.position = new Vector3(0, -0.5f, 0);
        // The box spans -20 to 20 in x and z, and its top sits at height 0. A ray for screen point
        // (3, 4) starts at (3, 20, 4) and, when it reaches the box, hits (3, 0, 4).
        arena.AddComponent<Collider>().size = new Vector3(40, 1, 40);
        arena.AddComponent<AudioSource>();
        foreach (var name in new[] { "Ability1", "Ability2", "HealthText" })
        {
            new GameObject(name).AddComponent<Text>();
        }
        new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(0, 20, 0);
        new GameObject("Virtual Camera").AddComponent<CinemachineVirtualCamera>().gameObject.AddComponent<CameraController>();
        new GameObject("Collectible").AddComponent<CollectibleRotation>();
        NetworkManager.Singleton.StartHost();
        var host = AddPlayer(0);
        Play("", 0, 0, 1);
        return host;
    }

    public static MoveToClickPoint AddPlayer(ulong clientId)
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Collider>().size = new Vector3(1, 2, 1);
        player.AddComponent<NavMeshAgent>();
        // Registers this object as clientId's player, replacing any earlier entry for that id.
        player.AddComponent<NetworkObject>().SpawnAsPlayerObject(clientId);
        player.AddComponent<AbilityBlink>();
        var barrel = new GameObject("Barrel").transform;
        barrel.parent = player.transform;
        // A child's world position is its parent's position plus this offset turned by the
        // parent's rotation, so the barrel keeps its place ahead of the player as the player
        // turns.
        barrel.localPosition = new Vector3(0, 0.5f, 1.5f);
        var explosion = Prefab("Explosion");
        explosion.AddComponent<AudioSource>();
        explosion.AddComponent<AudioLaunch>();
        var grenade = Prefab("Grenade");
        grenade.AddComponent<Rigidbody>();
        grenade.AddComponent<Collider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        grenade.AddComponent<Grenade>().SetField("explosionPrefab", explosion);
        var thrower = player.AddComponent<AbilityThrowGrenade>();
        thrower.SetField("barrel", barrel);
        thrower.SetField("projectilePrefab", grenade);
        return player.AddComponent<MoveToClickPoint>();
    }

    /// <summary>
    /// SetActive(false) takes the template out of the scene, so frames never run it and searches
    /// skip it. Instantiate copies all its components except the Transform onto a new object that
    /// is in the scene.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.AddComponent<NetworkObject>();
        prefab.SetActive(false);
        return prefab;
    }

    // Presses a button ("" for none) over screen point (x, y).
    public static void Play(string button, float x, float y, int frames)
    {
        // The mouse position stays set, but the press lasts one frame, because each step clears
        // the pressed set. Play(b, x, y, 20) presses b once and then runs 19 idle frames, 0.1 s in
        // all.
        Input.mousePosition = new Vector3(x, y, 0);
        Input.pressed.Add(button);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(0.005f); // a grenade mustn't pass a player in one frame
        }
    }

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static void Main()
    {
        var host = Arena();
        Play("Mouse1", 3, 4, 1);
        Debug.Log($"Host at {host.transform.position}, {Text("HealthText")}, agent to {host.agent.destination}");
        var other = AddPlayer(1);
        Play("Ability1", 0, 0, 20);
        Play("Ability2", -3, 2, 3);
        Debug.Log($"Player 1 health {other.networkPlayerHealth.Value}, {Text("Ability1")}; host at {host.transform.position}, {Text("Ability2")}");
        Debug.Log($"Collectible faces {Object.FindObjectOfType<CollectibleRotation>().transform.forward} at {Time.time:F3}s");
        host.networkPlayerHealth.Value = 0;
        Play("", 0, 0, 1);
        Debug.Log($"Host at 0 health, player 1 there: {SceneManager.loadedScene}");
        NetworkManager.Singleton.DisconnectClient(1);
        Play("", 0, 0, 1);
        Debug.Log($"Player 1 gone: {SceneManager.loadedScene}");
    }
}
