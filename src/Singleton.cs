/*
 * Instance searches the scene on every read and gives the first T found, or null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Component
{
    public static T Instance
    {
        get
        {
            return FindObjectOfType<T>();
        }
    }
}
