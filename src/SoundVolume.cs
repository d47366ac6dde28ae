/*
 * Mute flags and volumes that SoundManager copies onto its audio sources every Update.
 */
[System.Serializable]
public class SoundVolume
{
    public bool bgmMute;
    public bool seMute;
    public float BGM = 1.0f;
    public float SE = 1.0f;
}
