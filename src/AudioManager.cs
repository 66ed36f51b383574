using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays music (looping, one track at a time) and effects (overlapping one-shots) from
/// Resources/Audio/BGM and Resources/Audio/SE. Fade times are in seconds.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    public AudioSource AttachBGMSource { get; private set; }
    public AudioSource AttachSESource { get; private set; }

    private float _bgmVolume = 1f;
    private bool _bgmPlaying = false;
    private bool _fading = false;
    private int _fadeId = 0;        // a newer fade or a stop makes older fade callbacks void
    private string _nextBGM = null; // starts when the running fade ends

    protected override void Init()
    {
        DontDestroyOnLoad(gameObject);
        AttachBGMSource = gameObject.AddComponent<AudioSource>();
        AttachBGMSource.loop = true;
        AttachSESource = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySE(string seName, float delay = 0f)
    {
        AudioClip clip = Resources.Load<AudioClip>("Audio/SE/" + seName);
        if (delay <= 0f)
        {
            AttachSESource.PlayOneShot(clip);
        }
        else
        {
            DOVirtual.DelayedCall(delay, () => AttachSESource.PlayOneShot(clip));
        }
    }

    /// <summary>
    /// Starts the track at once when no music plays; otherwise fades the current one out over
    /// fadeTime seconds and then starts it. The track already playing goes on untouched.
    /// </summary>
    public void PlayBGM(string bgmName, float fadeTime = 0.9f)
    {
        if (_fading)
        {
            _nextBGM = bgmName;
        }
        else if (!_bgmPlaying)
        {
            startBGM(bgmName);
        }
        else if (AttachBGMSource.clip.name != bgmName)
        {
            _nextBGM = bgmName;
            fadeOut(fadeTime);
        }
    }

    /// <summary>
    /// Fades the music out over fadeTime seconds, then stops it and restores the volume.
    /// Nothing happens when no music plays.
    /// </summary>
    public void FadeOutBGM(float fadeTime)
    {
        _nextBGM = null;
        if (_bgmPlaying)
        {
            fadeOut(fadeTime);
        }
    }

    public void stopBGM()
    {
        _nextBGM = null;
        endBGM();
    }

    /// <summary>
    /// Plays the last track again from the start at full set volume.
    /// </summary>
    public void playRestartCurrentBGM()
    {
        _nextBGM = null;
        endBGM();
        AttachBGMSource.Play();
        _bgmPlaying = true;
    }

    public void ChangeVolume(float bgmVolume, float seVolume)
    {
        _bgmVolume = Mathf.Clamp01(bgmVolume);
        AttachBGMSource.volume = _bgmVolume;
        AttachSESource.volume = Mathf.Clamp01(seVolume);
    }

    private void startBGM(string bgmName)
    {
        AttachBGMSource.clip = Resources.Load<AudioClip>("Audio/BGM/" + bgmName);
        AttachBGMSource.volume = _bgmVolume;
        AttachBGMSource.Play();
        _bgmPlaying = true;
    }

    private void fadeOut(float fadeTime)
    {
        int id = ++_fadeId;
        _fading = true;
        DOTween.To(() => AttachBGMSource.volume, v =>
        {
            if (id == _fadeId)
            {
                AttachBGMSource.volume = v;
            }
        }, 0f, fadeTime).OnComplete(() =>
        {
            if (id != _fadeId)
            {
                return;
            }
            endBGM();
            if (_nextBGM != null)
            {
                startBGM(_nextBGM);
                _nextBGM = null;
            }
        });
    }

    // Stops the music, voids any running fade and restores the volume.
    private void endBGM()
    {
        _fadeId++;
        _fading = false;
        AttachBGMSource.Stop();
        AttachBGMSource.volume = _bgmVolume;
        _bgmPlaying = false;
    }
}
