// One class: the engine is static.
using Cinemachine;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Program;

public class GameTests
{
    [Fact]
    public void StartPlacesTheOnlyPlayerAndFollowsIt()
    {
        var host = Arena();
        Assert.Equal(new Vector3(6, 0, 0), host.transform.position);
        Assert.Same(host.transform, Object.FindObjectOfType<CinemachineVirtualCamera>().Follow);
        Assert.Equal("Health: 2000", Text("HealthText"));
    }

    [Fact]
    public void RightClickMovesOnlyOnTheArena()
    {
        var host = Arena();
        Play("Mouse1", 3, 4, 1);
        Play("Mouse1", 100, 100, 1);
        // Screen point (100, 100) casts from (100, 20, 100), which is outside the arena's ±20 box.
        // The ray hits nothing, so the first destination stays.
        Assert.Equal(new Vector3(3, 0, 4), host.agent.destination);
    }

    [Fact]
    public void GrenadeHitsOncePerCooldown()
    {
        Arena();
        var other = AddPlayer(1);
        Play("Ability1", 0, 0, 20);
        Play("Ability1", 0, 0, 20);
        // 1700 is the starting 2000 less one 300 hit. The second press comes 20 frames (0.1 s)
        // after the first, so it must not cause a second hit.
        Assert.Equal(1700, other.networkPlayerHealth.Value);
        Assert.StartsWith("Q - 2.", Text("Ability1"));
        Assert.True(GameObject.Find("Explosion").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void HealthShowsHitsAndNeverPasses2000()
    {
        var host = Arena();
        var grenade = new Grenade();
        // A Grenade made with new is not in the scene; only its RPC is used.
        grenade.UpdateHealthServerRpc(-300, 0);
        Play("", 0, 0, 1);
        Assert.Equal("Health: 1700", Text("HealthText"));
        grenade.UpdateHealthServerRpc(500, 0);
        // 1700 + 500 would be 2200; the expected value is capped at 2000.
        Assert.Equal(2000, host.networkPlayerHealth.Value);
    }

    [Fact]
    public void BlinkMovesPlaysSoundAndCoolsDown()
    {
        var host = Arena();
        Play("Ability2", -3, 2, 3);
        Assert.Equal(new Vector3(-3, 0, 2), host.agent.destination);
        Assert.Equal(host.agent.destination, host.transform.position);
        Assert.True(GameObject.Find("Arena").GetComponent<AudioSource>().isPlaying);
        Assert.StartsWith("W - 8.", Text("Ability2"));
        // 1800 frames of 0.005 s run 9 s, longer than the 8.x seconds of cooldown shown.
        Play("", 0, 0, 1800);
        Assert.Equal("W", Text("Ability2"));
    }

    [Fact]
    public void HostAtZeroWaitsForTheOtherToLeaveThenLoses()
    {
        var host = Arena();
        var other = AddPlayer(1);
        host.networkPlayerHealth.Value = 0;
        Play("", 0, 0, 2);
        Assert.Equal(1, other.gameOver.Value);
        Assert.Equal("Arena", SceneManager.loadedScene);
        NetworkManager.Singleton.DisconnectClient(1);
        Play("", 0, 0, 1);
        Assert.Equal("DefeatScene", SceneManager.loadedScene);
    }

    [Fact]
    public void ClientJoinsSecondThenWinsAndLeaves()
    {
        Arena();
        var manager = NetworkManager.Singleton;
        // Arena made this process the host. It now poses as client 1 only, so it owns the player
        // added next and not the host's.
        manager.IsHost = false;
        manager.LocalClientId = 1;
        var client = AddPlayer(1);
        client.gameOver.Value = 1;
        Play("", 0, 0, 1);
        Assert.Equal(new Vector3(-6, 0, 0), client.transform.position);
        Assert.Equal("VictoryScene", SceneManager.loadedScene);
        Assert.False(manager.ConnectedClients.ContainsKey(1));
    }

    [Fact]
    public void CollectibleTurns80DegreesASecond()
    {
        Arena();
        // With Arena's one frame, this makes 200 frames of 0.005 s, 1 s in all. A turn of 80
        // degrees gives forward (sin 80°, 0, cos 80°) = (0.98, 0.00, 0.17).
        Play("", 0, 0, 199);
        Assert.Equal("(0.98, 0.00, 0.17)", Object.FindObjectOfType<CollectibleRotation>().transform.forward.ToString());
    }
}
