/*
 * Copies the game manager's sound volume to this object's AudioSource each frame, so setting
 * changes apply at once.
 */
using UnityEngine.Audio;
using UnityEngine;

public class setVolumeOnExternNoise : MonoBehaviour
{
	public gameManager myGameManager;

    void Update()
    {
        gameObject.GetComponent<AudioSource>().volume = myGameManager.soundVolume;
    }
}
