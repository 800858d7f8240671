/*
 * Singleton holding the Cinemachine virtual camera on its GameObject; FollowPlayer makes that
 * camera track the given transform.
 */
using UnityEngine;

public class CameraController : Singleton<CameraController>
{
    private Cinemachine.CinemachineVirtualCamera cvc;

    private void Awake()
    {
        cvc = GetComponent<Cinemachine.CinemachineVirtualCamera>();
    }

    public void FollowPlayer(Transform transform)
    {
        cvc.Follow = transform;
    }
}
