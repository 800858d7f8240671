// Stand-in for Unity's UI, AI and SceneManagement modules and Cinemachine.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public Vector3 destination;
    }
}

namespace UnityEngine.SceneManagement
{
    // No scene files: a load empties the scene.
    public static class SceneManager
    {
        public static string loadedScene;

        public static void LoadScene(string sceneName)
        {
            Object.scene.Clear();
            loadedScene = sceneName;
        }
    }
}

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;
    }
}
