using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sound switch.
/// </summary>
public class SoundSwitch : MonoBehaviour
{

    /// <value>The sound image ON.</value>
    public Image SoundImage;

    /// <value>Sound ON icon.</value>
    public Sprite SoundOn;

    /// <value>Sound OFF icon.</value>
    public Sprite SoundOff;

    /// <value>The audio source.</value>
    private AudioSource audioSource;

    /// <value>Sound on (1) or off (0).</value>
    public static int SoundEnable = 1; // Check if should play or not

    /// <summary>
    /// Set sound on load
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.HasKey("SoundSwitch"))
        {
            // Any stored value other than 1 is treated as off below.
            SoundEnable = PlayerPrefs.GetInt("SoundSwitch");
        }

        audioSource = GetComponent<AudioSource>();
        // Sound is muted by volume zero rather than stopping the source.
        if (SoundEnable == 1)
        {
            audioSource.volume = 1;
            SoundImage.sprite = SoundOn;
        }
        else
        {
            audioSource.volume = 0;
            SoundImage.sprite = SoundOff;
        }
    }

    /// <summary>
    /// Switch sound by clicking button.
    /// </summary>
    public void SwitchSound()
    {
        if (SoundEnable == 1)
        {
            SoundEnable = 0;
            SoundImage.sprite = SoundOff;
            audioSource.volume = 0;
        }
        else
        {
            SoundEnable = 1;
            SoundImage.sprite = SoundOn;
            audioSource.volume = 1;
        }
        // Not saved to disk here; it persists when PlayerPrefs is next saved or the application
        // quits normally.
        PlayerPrefs.SetInt("SoundSwitch", SoundEnable);
    }
}
