/*
 * Keeps one sound player alive across scenes and scales each clip by the settings volume.
 */
using UnityEngine;

public class Interscene_Sounds_Controller : MonoBehaviour {

    public AudioSource[] sounds;
    float[] defaultValue;

    public static Interscene_Sounds_Controller instance;

    void Start()
    {
        // A later copy destroys itself, so only the first instance survives.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            defaultValue = new float[sounds.Length];
            for (int i = 0; i < sounds.Length; i++)
            {
                defaultValue[i] = sounds[i].volume;

            }
            DontDestroyOnLoad(gameObject);
        }
    }

    public void PlaySound(int index)
    {
        // The scale uses the stored default volume, so a default of 0.8 with setting 0.5 plays at
        // 0.4.
        sounds[index].volume = defaultValue[index] * Settings_Controller.instance.sounds;
        sounds[index].Play();
    }
}
