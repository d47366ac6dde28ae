/*
 * Plays looping background music on one audio source and short effects on a pool of six sources,
 * all added to one object that survives scene loads. Mute flags and volumes live in volume and are
 * copied onto every source each Update, so SetbgmMute and SetseMute take effect on the next frame.
 * Callers reach it through Instance, which searches the scene once and caches the result.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    protected static SoundManager instance;

    private AudioSource BGMsource;

    public AudioClip[] BGM;

    /// <summary>
    /// SE
    /// </summary>
    public AudioClip[] SE;

    /// <summary>
    /// SE用のオーディオソースの配列
    /// </summary>
    private AudioSource[] SEsources = new AudioSource[6];

    public SoundVolume volume = new SoundVolume();




    // インスタンスの取得
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {

                // Awake does not assign instance, so the first access finds the object by
                // searching.
                instance = (SoundManager)FindObjectOfType(typeof(SoundManager));

                if (instance == null)
                {
                    Debug.LogError("SoundManager Instance Error");
                }
            }

            return instance;
        }
    }

    void Awake()
    {

        // The count includes this object, so a second copy that arrives with a new scene destroys
        // itself and the first one stays.
        GameObject[] managers = GameObject.FindGameObjectsWithTag("SoundManager");

        if (1 < managers.Length)
        {
            Destroy(this.gameObject);
        }

        else
        {
            DontDestroyOnLoad(this.gameObject);
        }

        BGMsource = gameObject.AddComponent<AudioSource>();
        BGMsource.loop = true;

        for (int i = 0; i < SEsources.Length; i++)
        {
            SEsources[i] = gameObject.AddComponent<AudioSource>();
        }
    }

    public void SetbgmMute(int num)
    {
        if (num == 0)
        {
            volume.bgmMute = true;
        }
        else
        {
            volume.bgmMute = false;
        }
    }
    public void SetseMute(int num)
    {
        if (num == 0)
        {
            volume.seMute = true;
        }
        else
        {
            volume.seMute = false;
        }
    }
    void Update()
    {
        BGMsource.mute = volume.bgmMute;

        foreach (AudioSource SEsource in SEsources)
        {
            SEsource.mute = volume.seMute;
        }

        BGMsource.volume = volume.BGM;

        foreach (AudioSource SEsource in SEsources)
        {
            SEsource.volume = volume.SE;
        }

    }

    /// <summary>
    /// BGM再生
    /// </summary>
    /// <param name="index"></param>
    public void PlayBGM(int  index)
    {
        // Out-of-range indices are ignored. A request for the clip already loaded returns without
        // stopping it, so repeated calls for the same track keep it playing rather than restarting
        // it.
        if (0 > index || BGM.Length <= index)
        {
            //引数異常
            return;
        }
        //同じBGM設定はしない
        if (this.BGMsource.clip == BGM[index])
        {
            return;
        }

        BGMsource.Stop();
        BGMsource.clip = BGM[index];

        BGMsource.Play();

    }

    public void StopBGM()
    {
        BGMsource.Stop();
        BGMsource.clip = null;
    }

    /// <summary>
    /// SE再生
    /// </summary>
    /// <param name="index"></param>
    public void PlaySE(int index)
    {
        if (0 > index || SE.Length <= index)
        {
            return;
        }

        //使われていないSEのソースを使って再生
        foreach (AudioSource SEsource in SEsources)
        {
            if (!SEsource.isPlaying)
            {
                SEsource.clip = SE[index];

                SEsource.Play();

                return;
            }
        }
    }
    public void StopSE()
    {
        foreach (AudioSource SEsource in SEsources)
        {
            SEsource.Stop();
            SEsource.clip = null;
        }
    }

}
