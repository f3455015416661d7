/*
 * Plays sound effects and one background music track through AudioSources attached to the scene's
 * AudioListener, keeps the on/off and volume settings in PlayerPrefs, and turns microphone
 * recordings into Base64 text and back. Sound effects rotate through a fixed pool of maxSoundCount
 * sources, while music reuses a single source. Awake must run first: it loads the saved settings,
 * allocates the pool and subscribes to the volume events that OnDestroy removes. StartRecordSound
 * may arm a timer; EndRecordSound cancels it, encodes the captured samples as 16-bit values and
 * stops the microphone, and GetClipFromStr decodes that text into a playable clip.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using SLua;

[CustomLuaClass]
public class MusicManager : MonoBehaviour
{
	private const int SOUNDHZ = 44100;
	/// <summary>
	/// Read in Awake to size the pool and in PlaySound as the wrap-around modulus for soundsStep.
	/// </summary>
	public int maxSoundCount = 10; //支持同时存在多少个音效
	/// <summary>
	/// Static, so every instance shares one pool, and each Awake replaces it with a fresh empty
	/// array.
	/// </summary>
	static AudioSource[] sounds;
	AudioSource soundsource;
	AudioSource musicsource;
	AudioListener mListener;
	/// <summary>
	/// Index of the next pool slot to reuse. With 10 slots, the eleventh sound goes back to slot 0
	/// and replaces that source's clip even if it is still playing.
	/// </summary>
	int soundsStep;

	private string lastMusic = string.Empty;
	static readonly Dictionary<string,AudioSource> audios = new Dictionary<string, AudioSource>();
	
	private bool _soundOpen;
	private bool _vibrateOpen;
	private float _soundvol = 1f;
	private float _musicvol = 1f;

	AudioClip recordClip;
    /// <summary>
    /// -1 means no timer is armed; EndRecordSound checks it before calling KillTimer.
    /// </summary>
    private int _recordTimer = -1;
	void Awake()
	{
		// The default of 1 means sound and vibration start enabled when nothing has been saved
		// yet.
		_soundOpen = PlayerPrefs.GetInt("soundOpen", 1) == 1;
		_vibrateOpen = PlayerPrefs.GetInt("vibrateOpen", 1) == 1;
		sounds = null;
		sounds = new AudioSource[maxSoundCount];
		_soundvol = PlayerPrefs.GetFloat("soundvol", 1);
		_musicvol = PlayerPrefs.GetFloat("musicvol", 1);
		audios.Clear ();

		API.AddListener2("ComEvent::MUSIC_VOLUME_CHANGE", new Callback<object>(this.MUSIC_VOLUME_CHANGE));
		API.AddListener2("ComEvent::SOUND_VOLUME_CHANGE", new Callback<object>(this.SOUND_VOLUME_CHANGE));
	}

	void TestAction(string code)
	{
		Debug.Log("TestAction_____________");
		AudioClip clip = this.GetClipFromStr(code);
		this.PlaySound(clip);
	}

	void MUSIC_VOLUME_CHANGE(object volume)
	{
		// The event payload must be a boxed float, because unboxing any other type throws
		// InvalidCastException. Unlike setMusicVolume, this handler does not write to PlayerPrefs.
		this._musicvol = (float)volume;
		if(musicsource != null) 
		{
			musicsource.volume = _musicvol;
		}
	}

	void SOUND_VOLUME_CHANGE(object volume)
	{
		this._soundvol = (float)volume;
		// Updates every pool slot created so far, including ones that are still playing.
		for(int i = 0; i < sounds.Length; i++) 
		{
			if(sounds[i] != null) 
			{
				sounds[i].volume = this._soundvol;
			}
		}
	}
	
	public bool soundOpen
	{
		get
		{
			return _soundOpen;
		}
		set
		{
			// Stored without calling PlayerPrefs.Save, unlike the volume setters.
			PlayerPrefs.SetInt("soundOpen",value? 1 : 0);
			_soundOpen = value;
		}
	}
	
	public bool vibrateOpen
	{
		get
		{
			return _vibrateOpen;
		}
		set
		{
			PlayerPrefs.SetInt("vibrateOpen", value? 1 : 0);
			_vibrateOpen = value;
		}
	}
	
	public void setMusicVolume(float vol)
	{
		// Saves to disk immediately, then applies the value to the live music source if one
		// exists.
		PlayerPrefs.SetFloat("musicvol",vol);
		PlayerPrefs.Save();
		_musicvol = vol;
		if(musicsource != null)
		{
			musicsource.volume = vol;
		}
	}
	
	public void setSoundVolume(float vol)
	{
		PlayerPrefs.SetFloat("soundvol",vol);
		PlayerPrefs.Save();
		_soundvol = vol;
		for(int i = 0; i < sounds.Length; i ++){
			if(sounds[i] != null)
				sounds[i].volume = vol;
		}
	}

	public void PauseMusic(AudioSource source)
	{
		if (source != null)
		{
			source.Pause();
		}
	}

	public void UnPauseMusic(AudioSource source)
	{
		if (source != null)
		{
			source.UnPause();
		}
	}
	/// <summary>
	/// 方便LUA调用
	/// </summary>
	/// <param name="clip">声音Clip</param>
	public AudioSource PlaySound(AudioClip clip)
	{
		// -1 is a marker that tells the full overload to use the saved sound volume.
		return this.PlaySound (clip, -1f, false);
	}

	public AudioSource PlaySound( AudioClip clip, float volume, bool isloop=false, float pitch=1.0f )
	{
		// When sound is off, nothing plays and null is returned, so callers must accept a null
		// source.
		if(!_soundOpen) return null;
		if(volume == -1f) {
			volume = _soundvol;
		}
		if( clip  != null )
		{
			// Finds the listener once and caches it. It uses an existing AudioListener, otherwise
			// adds one to the main camera or to any camera. With no camera, mListener stays null
			// and the method returns null.
			if(mListener == null) 
			{
				mListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
				if(mListener == null)
				{
					Camera mainCamera = Camera.main;
					if(mainCamera == null)
					{
						mainCamera = FindObjectOfType(typeof(Camera)) as Camera;
					}
					if(mainCamera != null)
					{
						mListener = mainCamera.gameObject.AddComponent<AudioListener>();
						mListener.enabled = true;
					}
				} 
				else 
				{
					mListener.enabled = true;
				}
			}

			if( mListener != null )
			{

					// Slots are created lazily on the listener's GameObject, so up to
					// maxSoundCount AudioSources build up there.
					if ( sounds[soundsStep]==null ) {
						sounds[soundsStep] = mListener.gameObject.AddComponent<AudioSource>();
					}
					soundsource = sounds[soundsStep];
					soundsource.pitch = pitch;
					soundsource.clip = clip;
					soundsource.volume = volume;
					soundsource.loop = isloop;
					soundsource.Play ();
					soundsStep++;
					// With maxSoundCount 10, a step of 9 becomes 10 and then 0.
					soundsStep = soundsStep % maxSoundCount;
					return soundsource;
			}
		}
		return null;
	}

	public AudioSource PlayMusic(AudioClip clip)
	{
		return this.PlayMusic (clip, -1, true);
	}

	public void StopMusic()
	{
		// The source is stopped only if it exists and is enabled; its clip is kept for a later
		// Play.
		if (musicsource != null && musicsource.enabled)
			musicsource.Stop ();
	}
	
	public AudioSource PlayMusic( AudioClip clip, float volume, bool isloop=true, float pitch=1.0f  )
	{
		if(!_soundOpen) return null;
		if(volume == -1f) {
			volume = _musicvol;
		}
		if( clip  != null )
		{
			// Uses the same listener lookup as PlaySound, but a listener found in the scene is not
			// force-enabled here.
			if(mListener == null) 
			{
				mListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
				if(mListener == null)
				{
					Camera mainCamera = Camera.main;
					if(mainCamera == null)
					{
						mainCamera = FindObjectOfType(typeof(Camera)) as Camera;
					}
					if(mainCamera != null)
					{
						mListener = mainCamera.gameObject.AddComponent<AudioListener>();
					}
				}
			}

			if( mListener != null )
			{
					// There is one music source, so starting a new track stops the current one
					// first.
					if ( musicsource == null ) {
						musicsource = mListener.gameObject.AddComponent<AudioSource>();
					}
					if ( musicsource.isPlaying ) {
						musicsource.Stop ();
					
					}
					musicsource.pitch = pitch;
					musicsource.clip = clip;
					musicsource.volume = volume;
					musicsource.loop = isloop;
					musicsource.Play ();
					return musicsource;
			}
		}
		return null;
	}



    /// <summary>
    /// 开始录音
    /// </summary>
    /// <param name="timeout">超时时间</param>
    /// <param name="timeoutCB">超时的回调</param>
    public void StartRecordSound(string deviceName, bool isLoop, int lengthSec, int frequency, float timeout, System.Action<string> timeoutCB)
    {
        // The clip buffer is lengthSec seconds long; the short form passes ceil(timeout), so a
        // 2.5 s timeout records into a 3 s clip.
        recordClip = Microphone.Start(deviceName, isLoop, lengthSec, frequency);
        // With a timeout of zero or less, no timer is armed and the caller must call
        // EndRecordSound itself.
        if (timeout > 0)
        {
            // When the timer fires, it ends the recording on the same device and hands the Base64
            // result to the callback.
            System.Action timercb = delegate() 
            {
                string data = this.EndRecordSound(deviceName);
                if (timeoutCB != null)
                {
                    timeoutCB(data);
                }
            };
            _recordTimer = API.AddTimer(timeout, timercb);
        }
    }

    public void StartRecordSound(float timeout, Action<string> timeoutCB)
    {
        // A null device name selects the default microphone. The clip does not loop and records at
        // SOUNDHZ, the same rate GetClip assumes when it decodes.
        this.StartRecordSound(null, false, (int)Mathf.Ceil(timeout), SOUNDHZ, timeout, timeoutCB);
    }
    /// <summary>
    /// 结束录音
    /// </summary>
    /// <returns></returns>
    public string EndRecordSound(string deviceName)
    {
        // Cancelling the timer stops its callback from ending the recording a second time after a
        // manual stop.
        if (_recordTimer != -1)
        {
            API.KillTimer(_recordTimer);
            _recordTimer = -1;
        }
        string code = string.Empty;
        // The current write position, taken as the number of recorded samples. It must be read
        // before Microphone.End is called.
        int sizeLen = Microphone.GetPosition(deviceName);
        byte[] buf = this.GetClipData(recordClip, sizeLen);
        if (buf != null)
        {
            // If no clip was recording, the result stays an empty string.
            code = Convert.ToBase64String(buf);
        }
        Microphone.End(deviceName);
        recordClip = null;
        return code;
    }

    public string EndRecordSound()
    {
        return EndRecordSound(null);
    }

    public AudioClip GetClipFromStr(string code)
    {
        AudioClip result = null;
        // A null or empty string gives a null clip. Text that is not valid Base64 makes
        // FromBase64String throw FormatException.
        if (code != null && code != string.Empty)
        {
            byte[] desBuf = Convert.FromBase64String(code);
            result = this.GetClip(desBuf);
        }
        return result;
    }
    /// <summary>
    /// 将数据转换到AudioClip
    /// </summary>
    /// <param name="data">待转换数据</param>
    /// <returns></returns>
    public AudioClip GetClip(byte[] data)
    {
        AudioClip clip = null;
        if (data == null)
            return null;

        int len = data.Length;
        // Two bytes per sample, so an odd trailing byte is dropped: 5 bytes give 2 samples.
        // BitConverter uses the machine's byte order, the same order GetClipData writes in.
        int newLen = len / 2;
        float[] floatArray = new float[newLen];
        float max = Int16.MaxValue;

        for (int i = 0; i < newLen; i++)
        {
            byte[] intBuf = new byte[2];
            intBuf[0] = data[2 * i];
            intBuf[1] = data[2 * i + 1];

            Int16 sample = BitConverter.ToInt16(intBuf, 0);
            float tempFloat = sample;
            // Scales to about -1..1. For example, 16384 / 32767 is about 0.5.
            tempFloat = tempFloat / max;
            floatArray[i] = tempFloat;
        }

        // Creates a mono, non-streaming clip at SOUNDHZ whose length equals the number of decoded
        // samples.
        clip = AudioClip.Create("playRecordClip", newLen, 1, SOUNDHZ, false, false);
        clip.SetData(floatArray, 0);

        return clip;
    }

    /// <summary>
    /// 获取AudioClip中指定长度的数据
    /// </summary>
    /// <param name="clip">待取数据</param>
    /// <param name="len">长度</param>
    /// <returns></returns>
    public byte[] GetClipData(AudioClip clip, int len)
    {
        if (clip == null)
        {
            Debug.Log("GetClipData audio.clip is null");
            return null;
        }

        // Reads the whole clip and then keeps only the first len samples, so len must not exceed
        // the number of floats read.
        float[] floatArray = new float[clip.samples];
        clip.GetData(floatArray, 0);

        byte[] intBuf = new byte[len * 2];
        int rescaleFactor = Int16.MaxValue;
        for (int i = 0; i < len; i++)
        {
            // Converts back to a 16-bit value, rounding toward zero: 0.5 * 32767 gives 16383.
            short sample = (short)(floatArray[i] * rescaleFactor);
            byte[] tempBuf = BitConverter.GetBytes(sample);

            intBuf[i * 2] = tempBuf[0];
            intBuf[i * 2 + 1] = tempBuf[1];
        }

        // intBuf is never null here, so this returns null only when len is 0, and EndRecordSound
        // then returns an empty string.
        if (intBuf == null || intBuf.Length <= 0)
        {
            Debug.Log("GetClipData intData is null");
            return null;
        }
        return intBuf;
    }

	void OnDestroy() {
        // The delegates are rebuilt from the same instance methods that Awake registered.
        API.RemoveListener2("ComEvent::MUSIC_VOLUME_CHANGE", new Callback<object>(this.MUSIC_VOLUME_CHANGE));
        API.RemoveListener2("ComEvent::SOUND_VOLUME_CHANGE", new Callback<object>(this.SOUND_VOLUME_CHANGE));
    }
}
