/*
 * Plays game audio through one shared instance: a pool of one-shot effect sources, two music
 * sources that take turns, and looping ambience, red-alert and engine sources. Awake sets the
 * static Instance, creates the engine and ambience sources, applies saved volumes and starts the
 * first track, and most static methods read Instance without checking it. Playing an effect and
 * returning its source to the pool are queued as commands, which Update executes each frame. Each
 * new track goes to the music source not in use, while the old source fades out.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Common;

namespace PrisaLin
{
    public class AudioManager : MonoBehaviour
    {

        /// <summary>
        /// Seeds the free list in Awake; GetFXSource adds more sources once all of these are busy.
        /// </summary>
        [SerializeField]
        AudioSource[] fx_pool;

        [SerializeField]
        private AudioSource ambience;

        [SerializeField]
        private AudioSource redAlert;

		[SerializeField]
		private AudioSource engine;

        [SerializeField]
        private AudioSource m_music1;

        [SerializeField]
        private AudioSource m_music2;

        /// <summary>
        /// A source sits in busyFx from GetFXSource until FreeFxSrc moves it back here, after its
        /// clip's length.
        /// </summary>
        List<AudioSource> freeFx = new List<AudioSource>();

        List<AudioSource> busyFx = new List<AudioSource>();

        private ProcessingSequenceCommands commands = new ProcessingSequenceCommands();

        /// <summary>
        /// The music source in use; PlayMusic switches it between m_music1 and m_music2.
        /// </summary>
        private AudioSource currentActive       = null;

        /// <summary>
        /// Kept so a later PlayMusic call can stop this fade-out before starting its own.
        /// </summary>
        private Coroutine musicFade             = null;

        private float _soundFxVolume    = 0.5f;

        private float _musicVolume      = 0.2f;

        private float _ambienceVolume   = 0.5f;

        private static AudioManager Instance     = null;

        /// <summary>
        /// Setting this also changes every busy source, so sounds already playing follow a settings
        /// change.
        /// </summary>
        private float soundFxVolume
        {
            get
            {
                return _soundFxVolume;
            }

            set
            {
                foreach(var src in this.busyFx) {
                    src.volume = value;
                }

                _soundFxVolume = value;
            }
        }

        private float musicVolume
        {
            get
            {
                return _musicVolume;
            }

            set
            {
                // Only the active source changes; a source still fading out keeps its own volume.
                this.currentActive.volume = value;

                _musicVolume = value;
            }
        }

        private float ambienceVolume
        {
            get
            {
                return _ambienceVolume;
            }

            // Ambience and engine share this volume; redAlert takes it only when PlayRedAlert
            // starts it.
            set
            {
                this.ambience.volume = value;
                this._ambienceVolume = value;
                this.engine.volume = value;
            }
        }

        /// <summary>
        /// Saved settings are indices into HelpersUtils.VOLUME, with index 1 when a key was never
        /// saved; Instance must already be set by Awake.
        /// </summary>
        internal static void UpdateVolumes()
        {
            Instance.musicVolume    = HelpersUtils.VOLUME[PlayerPrefs.GetInt("MUSIC_VOLUME", 1)];
            Instance.soundFxVolume  = HelpersUtils.VOLUME[PlayerPrefs.GetInt("SOUND_FX_VOLUME", 1)];
            Instance.ambienceVolume = HelpersUtils.VOLUME[PlayerPrefs.GetInt("SOUND_AMBIENCE_VOLUME", 1)];
        }

		private void InitShipEngine()
		{
			this.engine = gameObject.AddComponent<AudioSource>();
			this.engine.loop = true;
		}

        /// <summary>
        /// Instance, engine, ambience and currentActive are set before UpdateVolumes, because its
        /// setters write to those sources; PlayMusic then switches from m_music2 to m_music1 for
        /// the first track.
        /// </summary>
        void Awake()
        {
            Instance = this; 
			InitShipEngine();
            freeFx.AddRange(fx_pool);
			busyFx.Clear();
            currentActive = m_music2;
            ambience = gameObject.AddComponent<AudioSource>();
            UpdateVolumes();
            PlayMusic(Resources.Load(ResourcesConfig.GetPath("music_ambience_1")) as AudioClip, 0.5f, false);
        }

        void OnDestroy()
        {
            Instance = null;
        }

		/// <summary>
		/// Takes the last free source, or adds a new AudioSource when none is free, so the pool
		/// never runs out but can grow.
		/// </summary>
		AudioSource GetFXSource()
		{
			AudioSource src = null;
			
			if(freeFx.Count > 0) {
				
				src = freeFx[freeFx.Count - 1];
				freeFx.RemoveAt(freeFx.Count - 1);
			} else {
				src = gameObject.AddComponent<AudioSource>();
			}

			busyFx.Add(src);
			
			return src;
		}

        /// <summary>
        /// A null clip throws here at once, not later when the queued command runs.
        /// </summary>
        public static void PlayFx(AudioClip clip )
        {
            if(clip == null) {
                throw new Exception("clip == null");
            }

            Instance.commands.AddCommand(new CommandCallMethod("play_fx", (callback) => {
                AudioSource src = Instance.GetFXSource();
                src.loop = false;
                // The callback runs before playback starts and does not wait for the clip's
                // length.
                callback();
                // Returns the source to the free list once the clip's length in seconds has
                // passed.
                Instance.StartCoroutine(Instance.FreeFxSrc(clip.length, src));
                src.volume = Instance.soundFxVolume;
                src.PlayOneShot(clip as AudioClip);
            }));
        }

        /// <summary>
        /// A null clip stops the ambience and clears its clip.
        /// </summary>
        public static void PlayAmbience(AudioClip clip)
        {
            if(clip != null) {
                Instance.ambience.volume    = Instance.ambienceVolume;
                Instance.ambience.clip      = clip;
                Instance.ambience.Play();
            } else {
                Instance.ambience.clip  = null;
                Instance.ambience.Stop();
            }
        }

        public static void PlayRedAlert(AudioClip clip)
        {
            
            if( clip != null ) {
                Instance.redAlert.loop = true;
                Instance.redAlert.volume    = Instance.ambienceVolume;
                Instance.redAlert.clip      = clip;
                Instance.redAlert.Play();
            } else {
                Instance.redAlert.clip  = null;
                Instance.redAlert.Stop();
            }
        }

		/// <summary>
		/// clip_start must not be null, since PlayFx throws on null, even when clip is null and the
		/// engine is only being stopped.
		/// </summary>
		public static void PlayEngine(AudioClip clip_start, AudioClip clip )
		{
            PlayFx(clip_start);
			if( clip != null ) {
				
				Instance.engine.Stop();
				Instance.engine.clip = null;
				Instance.engine.volume    = Instance.ambienceVolume;
				Instance.engine.clip      = clip;
				Instance.engine.Play();
			} else {
				Instance.engine.clip  = null;
				Instance.engine.Stop();
			}
		}

        /// <summary>
        /// Returning the source goes through the command queue, so the pool lists change in the
        /// same place GetFXSource's work runs.
        /// </summary>
        IEnumerator FreeFxSrc(float time, AudioSource src)
        {
           yield return new WaitForSeconds(time);

            this.commands.AddCommand( new CommandCallMethod("audio", (callback) => {
		        busyFx.Remove(src);
		        freeFx.Add(src);
                callback();
            }));
        }

        /// <summary>
        /// After Awake, the first call gives last = m_music2 and makes m_music1 active. The new
        /// track fades from that source's current volume up to musicVolume over time seconds. A
        /// null clip only stops or fades out the old source.
        /// </summary>
        public static void PlayMusic(AudioClip clip, float time = 0.5f, bool withoutFade = false)
        {
            AudioSource last = Instance.currentActive;
            if( Instance.currentActive == Instance.m_music1 ) {
                Instance.currentActive = Instance.m_music2;
            } else {
                Instance.currentActive = Instance.m_music1;
            }

            if(Instance.musicFade != null) {
                Instance.StopCoroutine(Instance.musicFade);
                Instance.musicFade = null;
            }
            // Without a fade, the old source stops in this call; otherwise it stops once FadeOut
            // has brought it to zero.
            if(withoutFade) {
                last.Stop();
                last.clip = null;
            } else {
                Instance.musicFade = Instance.StartCoroutine( Instance.FadeOut(last, () => { 
                    last.Stop();
                    last.clip = null;
                } ));
            }

            if( clip != null ) {
                Instance.currentActive.clip = clip;
                Instance.currentActive.Play();
                Instance.StartCoroutine( Instance.FadeIn(Instance.currentActive, Instance.musicVolume, () => { 
                }, time));                
            }
        }


        /// <summary>
        /// When the volume is already zero, done runs at once without waiting a frame.
        /// </summary>
        IEnumerator FadeOut(AudioSource src, System.Action done, float time = 0.5f )
        {
            if(src.volume > 0)
            {
                // Volume v drops at v/time per second: v=0.2, time=0.5 gives 0.4/s, silent in
                // about 0.5 s.
                float delta = src.volume/time;
                while(src.volume > 0)
                {
                    src.volume -= delta*Time.deltaTime;
                    yield return null;
                }
            }
            
            done();
            yield return 0;
        }

        /// <summary>
        /// When the source is already at or above value, the loop is skipped and the volume is set
        /// straight to value, so this can also lower it.
        /// </summary>
        IEnumerator FadeIn(AudioSource src, float value, System.Action done, float time = 0.5f )
        {
            float prm = value - src.volume;
            float delta = 0.5f;
            if(prm > 0) {
                // Rises at gap/time per second: from 0 to 0.2 with time 0.5 gives 0.4/s, about
                // 0.5 s.
                delta = Mathf.Abs(prm/time);
            }

            while(src.volume < value)
            {
                src.volume += delta * Time.deltaTime;
                yield return null;
            }
            // Clamps the overshoot left by the last frame's step.
            src.volume = value;
            done();
            yield return 0;
        }

        private void OnSoundChanged(float newVal)
        {

        }

        private void OnMusicChanged(float newVal)
        {

        }

        /// <summary>
        /// Fades the active music out over 0.5 s, waits holdTime, then fades back in to the music
        /// volume stored at the time of the call. When holdTime is zero or less, nothing fades the
        /// music back in.
        /// </summary>
        public static void FadeEffect(float fadeOutTime, float holdTime, float fadeInTime = 0.5f)
        {
            if(!Instance) {
                return;
            }

            float current = Instance.musicVolume;
            Instance.StartCoroutine( Instance.FadeOut(Instance.currentActive, () => {
                if(holdTime > 0) {
                    UtilsMono.Wait(holdTime, (p) => {
                        
                         Instance.StartCoroutine( Instance.FadeIn(Instance.currentActive, current, () => { 
                        }, fadeInTime));
                    }, 0);
                }

            }, 0.5f ));
        }

        /// <summary>
        /// Brings the active music source to the stored music volume, rising over fadeOutTime
        /// seconds when it is below that volume.
        /// </summary>
        public static void FadeOutEffect(float fadeOutTime)
        {
             if(!Instance) {
                return;
            }

            float current = Instance.musicVolume;
            Instance.StartCoroutine( Instance.FadeIn(Instance.currentActive, Instance.musicVolume, () => { 
            }, fadeOutTime));
        }

        /// <summary>
        /// Queued effect plays and source returns happen here, once per frame.
        /// </summary>
        private void Update()
        {
            commands.Execute(false);
        }

    }
}
