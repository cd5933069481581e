/*
 * Holds four audio sources that the scene builder fills by reflection.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioSource bgMusicMainMenu;
    public AudioSource bgMusic;
    public AudioSource ballStartSond;
    public AudioSource deathSound;
}
