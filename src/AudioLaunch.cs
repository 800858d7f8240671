/*
 * Plays the AudioSource on the same GameObject once, when the object starts.
 */
using UnityEngine;

public class AudioLaunch : MonoBehaviour
{
    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        audioSource.Play();
    } 
}
