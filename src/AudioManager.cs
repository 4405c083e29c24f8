using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays the music and sounds. Each channel has an audio source carrying its mixer group, whose low-pass
/// cutoff can be set.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public enum SoundType
	{
		Music,
		Sound
	}

	protected class QueuedSound
	{
		public AudioSource source;
		public AudioClip clip;
		public SoundType sound_type;
	}

	//================================== Instance Variables ==================================//
	public static AudioManager instance;
	protected Dictionary<SoundType, AudioSource> channels = new Dictionary<SoundType, AudioSource>();
	public Dictionary<SoundType, float> lowpass_cutoffs = new Dictionary<SoundType, float>();
	protected List<QueuedSound> queued_sounds = new List<QueuedSound>();


	//================================== Engine Functions ==================================//
	void Awake()
	{
		instance = this;
		foreach( SoundType sound_type in new[] { SoundType.Music, SoundType.Sound } )
		{
			GameObject channel = new GameObject( sound_type.ToString() );
			channel.transform.SetParent( this.transform, false );
			AudioSource source = channel.AddComponent<AudioSource>();
			source.outputAudioMixerGroup = new AudioMixerGroup() { name = sound_type.ToString() };
			channels[ sound_type ] = source;
		}
	}


	void Update()
	{
		// A queued clip starts once nothing plays on its object any more; clips on one object keep their order.
		List<AudioSource> busy = new List<AudioSource>();
		foreach( QueuedSound queued in queued_sounds.ToArray() )
		{
			if( queued.source == null )
			{
				queued_sounds.Remove( queued );
			}
			else if( !queued.source.isPlaying && !busy.Contains( queued.source ) )
			{
				queued_sounds.Remove( queued );
				play( queued.source, queued.clip, queued.sound_type );
			}
			busy.Add( queued.source );
		}
	}


	//================================== Game Methods ==================================//
	/// <summary> Loops the clip as the music, unless it already plays. </summary>
	public void changeMusic( AudioClip music_track )
	{
		AudioSource music = channels[ SoundType.Music ];
		if( music.clip == music_track && music.isPlaying )
		{
			return;
		}
		music.clip = music_track;
		music.loop = true;
		music.Play();
	}


	public void setLowpass( float cutoff_frequency, SoundType sound_type )
	{
		lowpass_cutoffs[ sound_type ] = cutoff_frequency;
	}


	/// <summary> The channel's audio source, whose outputAudioMixerGroup routes a sound through it. </summary>
	public AudioSource getAudioMixer( SoundType sound_type )
	{
		return channels[ sound_type ];
	}


	/// <summary> Plays the clip on the object's own audio source, through the sound or the music channel;
	/// an object without one gets one when should_add_audio_source is set. </summary>
	public void playSound( GameObject the_game_object, AudioClip clip, bool is_sound_effect, bool should_add_audio_source )
	{
		AudioSource source = getSource( the_game_object, should_add_audio_source );
		if( source != null )
		{
			play( source, clip, is_sound_effect ? SoundType.Sound : SoundType.Music );
		}
	}


	/// <summary> Like playSound, but the clip waits until the one before it on that object has finished. </summary>
	public void playSoundAfterPreviousOnePlayed( GameObject the_game_object, AudioClip clip, bool is_sound_effect, bool should_add_audio_source )
	{
		AudioSource source = getSource( the_game_object, should_add_audio_source );
		if( source == null )
		{
			return;
		}
		SoundType sound_type = is_sound_effect ? SoundType.Sound : SoundType.Music;
		if( source.isPlaying || queued_sounds.Exists( queued => queued.source == source ) )
		{
			queued_sounds.Add( new QueuedSound() { source = source, clip = clip, sound_type = sound_type } );
		}
		else
		{
			play( source, clip, sound_type );
		}
	}


	protected AudioSource getSource( GameObject the_game_object, bool should_add_audio_source )
	{
		AudioSource source = the_game_object.GetComponent<AudioSource>();
		if( source == null && should_add_audio_source )
		{
			source = the_game_object.AddComponent<AudioSource>();
		}
		return source;
	}


	protected void play( AudioSource source, AudioClip clip, SoundType sound_type )
	{
		source.outputAudioMixerGroup = channels[ sound_type ].outputAudioMixerGroup;
		source.clip = clip;
		source.Play();
	}
}
