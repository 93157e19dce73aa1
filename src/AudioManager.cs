/*
 * Plays background music through the AudioSource on the main camera and plays one-shot sound
 * effects at a fixed point. The music on/off choice is kept in PlayerPrefs. Awake sets the
 * instance and the mute flag, and Start creates the throttle list. Update then re-arms throttled
 * clips, so a registered clip plays at most once per re-arm. Turning music off also silences
 * effects and blocks music changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Every Awake overwrites this, so Instance returns the AudioManager that woke last.
    /// </summary>
    static AudioManager instance;

    bool isMute;
    [HideInInspector]
    public bool isMuteBgm = false; 

    public AudioSource bgmAudioSource;
    public AudioClip bossBgm;
    public AudioClip mainBgm;
    public AudioClip shopBgm;
    public AudioClip bombClip;
    public AudioClip FuseClip;
    [HideInInspector]
    public int ifMute;

    int HitClipIndex = 0;
    bool isPlayHit = true;


    /// <summary>
    /// One throttle entry per registered clip. It stays null until Start runs, and Update and
    /// PlayEffectSound treat null as no throttling.
    /// </summary>
    List<VoiceLimitation> clipTimePlayArr;

    public class VoiceLimitation
    {
        public AudioClip Clip { set; get; }
        public float SpacingTime { set; get; }
        public float Time { set; get; }
        public bool IfPlay { set; get; }
    }

    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;

        // True when music is off: DoMute pauses on true and effects play only on
        // false. A stored 0 reads as true here.
        isMute = (PlayerPrefs.GetInt("isPlayMusic", 0) == 0) ? true : false;

        // Needs a main camera that carries an AudioSource. Any source assigned in the Inspector is
        // replaced here.
        bgmAudioSource = Camera.main.GetComponent<AudioSource>();
        bgmAudioSource.loop = true;

        DoMute();
    }

    /// <summary>
    /// True when music is off.
    /// </summary>
    public bool IsMute
    {
        get
        { 
            return isMute;
        }
    }

    void Start()
    {
        FuseClip = Resources.Load<AudioClip>("AudioClips/MergeCards4");
        
        clipTimePlayArr = new List<VoiceLimitation>(); 

        // Passing isMute inverts the Awake value. After Start, a stored 0 leaves music
        // playing, a stored 1 leaves it paused, and the pref keeps its value.
        SwitchMuteState (isMute);
    }

    private void Update()
    {
        if (clipTimePlayArr == null)
        {
            return;
        }
        // Re-arms a clip once SpacingTime has passed since its last re-arm, not since its last
        // play. With spacing 0.5, a clip re-armed at 10.0 and played at 10.1 is armed again on the
        // first frame after 10.5. A clip left idle for longer is re-armed on the frame after it
        // plays.
        for(int i = 0; i < clipTimePlayArr.Count; i++)
        {
            if(!clipTimePlayArr[i].IfPlay && Time.time - clipTimePlayArr[i].Time > clipTimePlayArr[i].SpacingTime)
            {
                clipTimePlayArr[i].Time = Time.time;
                clipTimePlayArr[i].IfPlay = true;
            }
        }
    }

    public void SwitchMuteState(bool isOn)
    {
        isMute = !isOn;
        PlayerPrefs.SetInt("isPlayMusic", isOn ? 0 : 1);
        DoMute ();
    }

    void DoMute(){
        if(isMute)
            bgmAudioSource.Pause ();
        else
            bgmAudioSource.Play ();
    }


    /// <summary>
    /// A registered clip goes through LimitedPlay. Any other clip plays at volume 1 via
    /// PlayClipAtPoint at z = -10.
    /// </summary>
    public void PlayEffectSound(AudioClip clip)
    {
		if (!isMute) 
		{
            if (clipTimePlayArr != null && clipTimePlayArr.FindIndex(x => x.Clip == clip) >= 0)
            {
                LimitedPlay(clip, clipTimePlayArr.FindIndex(x => x.Clip == clip));
            }
            else
            {
                AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, -10), 1);
            }

        }
	}


	public void ChangeBgm(AudioClip bgm, bool bgmIsMute = true, float volume = 1f)
	{
		// While music is off nothing changes, and isMuteBgm is not recorded either. With the
		// default bgmIsMute of true, the music stops and is muted at zero volume. Passing false
		// plays the given clip looping at the given volume.
		if (!isMute) 
		{
			isMuteBgm = bgmIsMute;

			if (!isMuteBgm) {


                if (bgmAudioSource.clip != bgm)
				{
					bgmAudioSource.clip = bgm;
				}
				bgmAudioSource.mute = false;
				bgmAudioSource.loop = true;
				bgmAudioSource.volume = volume;
				bgmAudioSource.Play ();
			}
			else
			{
				bgmAudioSource.Stop ();
				bgmAudioSource.loop = false;
				bgmAudioSource.volume = 0f;
				bgmAudioSource.mute = true;
			}
		}
		
	}

    private void LimitedPlay(AudioClip clip, int index)
    {
        if (clipTimePlayArr[index].IfPlay)
        {
            clipTimePlayArr[index].IfPlay = false;
            AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, -10));
        }
    }


    /// <summary>
    /// A duplicate registration is ignored and the first spacing stays. This must run after Start,
    /// which creates the list. A new entry starts armed, so its first play goes through.
    /// </summary>
    public void AddClipPlaySpacing(AudioClip clip, float time)
    {
        if (clipTimePlayArr.FindIndex(x => x.Clip == clip) < 0)
        {
            VoiceLimitation voiceLimiTemp = new VoiceLimitation();
            voiceLimiTemp.Clip = clip;
            voiceLimiTemp.SpacingTime = time;
            voiceLimiTemp.Time = 0;
            voiceLimiTemp.IfPlay = true;
            clipTimePlayArr.Add(voiceLimiTemp);
        }
    }

    private void ChangeisPlayHit()
    {
        if (HitClipIndex == 0)
        {
            HitClipIndex = 1;
        }
        else if (HitClipIndex == 1)
        {
            HitClipIndex = 0;
        }

        isPlayHit = true;
    }

}
