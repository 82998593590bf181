/*
 * Defines sound configuration and playback types. SoundInfo describes a request, Sound holds event
 * names and type strings, and SoundData is the playable base class. The type strings equal the
 * class names declared below. dataWithConfig asks DataUtils.getSoundData for an instance of the
 * configured type and then loads the config into it. The base SoundData has no playback: playing
 * reports true, duration is 0, and play, pause, resume, stop and fadeOut do nothing.
 */
namespace GamePlay
{
    public static class Sound
    {
        public static string EventEnemyAttack = "EnemyAttack";
        public static string EventBossActivate = "BossActivate";
        public static string EventBossCounter = "BossCounter";

        public static string SoundDataTypeEffectOnce = "SoundDataEffectOnce";
        public static string SoundDataTypeEffectLoop = "SoundDataEffectLoop";
        public static string SoundDataTypeEffectInterval = "SoundDataEffectInterval";
        public static string SoundDataTypeEffectStep = "SoundDataEffectStep";
        public static string SoundDataTypeBGMOnce = "SoundDataBGMOnce";
        public static string SoundDataTypeBGMLoop = "SoundDataBGMLoop";
    }

    public class SoundInfo
    {
        public string name;
        /// <summary>
        /// When set, SoundManager reuses a stored sound with the same name instead of creating
        /// another one.
        /// </summary>
        public bool singleton;
        /// <summary>
        /// A volume of 0 means the global BGM or effect volume is used; see load.
        /// </summary>
        public float volume;
        public float delay;
        /// <summary>
        /// Requests default to the one-shot effect type when no type is given.
        /// </summary>
        public string type = Sound.SoundDataTypeEffectOnce;

        public SoundInfo()
        {
        }

        public SoundInfo(string name)
        {
            this.name = name;
        }

        public SoundInfo(string name, string type)
        {
            this.name = name;
            this.type = type;
        }

        public SoundInfo(string name, float volume)
        {
            this.name = name;
            this.volume = volume;
        }
    }

    public class SoundData : NSObject
    {
        private SoundInfo config;
        internal string type;
        private bool loop;
        private float volume;
        public bool isBgm;
        public bool updatePaused;

        public string name
        {
            get;
            private set;
        }

        public bool paused
        {
            get;
            private set;
        }

        public int soundId
        {
            get;
            internal set;
        }

        /// <summary>
        /// The base class reports true, so SoundManager treats a base sound as still playing.
        /// </summary>
        public virtual bool playing
        {
            get { return true; }
        }

        public virtual float duration
        {
            get { return 0; }
        }

        /// <summary>
        /// Loading finishes before the caller assigns soundId and starts playback.
        /// </summary>
        public static SoundData dataWithConfig(SoundInfo config)
        {
            SoundData data = dataWithType(config.type);
            data.load(config);
            return data;
        }

        public static SoundData dataWithType(string type)
        {
            return SingletonData<DataUtils>.Instance.getSoundData(type);
        }

        /// <summary>
        /// Uses config.volume when it is non-zero; otherwise it picks the global BGM or
        /// sound-effect volume according to whatever isBgm holds when load runs, so volume 0 with
        /// isBgm false takes Common.getSoundEffectVolume().
        /// </summary>
        protected virtual void load(SoundInfo config)
        {
            this.config = config;
            this.name = config.name;
            this.type = config.type;
            if (!FloatConvert.isZero(config.volume))
            {
                this.volume = config.volume;
            }
            else if (isBgm)
            {
                this.volume = Common.getBGMVolume();
            }
            else
            {
                this.volume = Common.getSoundEffectVolume();
            }
        }

        public virtual void update(float dt) { }

        public virtual void play() { }

        public virtual void pause() { }

        public virtual void resume() { }

        public virtual void stop() { }

        public virtual void fadeOut(float time) { }
    }

    public class SoundDataEffect : SoundData
    {
    }

    public class SoundDataEffectOnce : SoundDataEffect
    {
    }

    public class SoundDataEffectLoop : SoundDataEffect
    {
    }

    public class SoundDataEffectInterval : SoundDataEffect
    {
    }

    public class SoundDataEffectStep : SoundDataEffectInterval
    {
    }

    public class SoundDataBGM : SoundData
    {
    }

    public class SoundDataBGMOnce : SoundDataBGM
    {
    }

    public class SoundDataBGMLoop : SoundDataBGM
    {
    }
}
