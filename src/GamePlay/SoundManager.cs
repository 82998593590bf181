/*
 * Keeps and controls the battle's sounds. addSound creates, plays and stores SoundData objects,
 * and the remove, pause, resume and fade methods act on the stored list. Each new sound gets an
 * increasing id from getMaxId. Not every played sound is stored: a non-singleton one-shot effect
 * is played and returned but not kept, so later lookups by id or name will not find it. update
 * forwards dt to every stored sound unless the manager is disabled or paused.
 */
using System;
using QuavoLin.NotificationCenter;

namespace GamePlay 
{
    public class SoundManager
    {
        public bool enable;
        public bool paused;

        private int maxId
        {
            get;
            set;
        }

        /// <summary>
        /// Static, so every SoundManager instance shares this lock object.
        /// </summary>
        static object syncRoot = new Object();

        /// <summary>
        /// Increments under the lock and returns the new value, so the first id handed out is 1.
        /// </summary>
        private int getMaxId()
        {
            lock (syncRoot)
            {
                maxId++;
            }
            return maxId;
        }

        private ExtendList<SoundData> _sounds;

        public SoundManager()
        {
            _sounds = new ExtendList<SoundData>();
            enable = true;
        }

        public void update(float dt)
        {
            if (!enable || paused)
            {
                return;
            }

            if (_sounds.Count == 0)
            {
                return;
            }

            foreach (SoundData sound in _sounds.ToArray)
            {

                sound.update(dt);

            }
        }

        public SoundData addSound(string name)
        {
            return this.addSound(new SoundInfo(name));
        }

        public SoundData addSound(SoundInfo config)
        {
            // A disabled manager returns null, so callers must handle a null result.
            if (!enable)
            {
                return null;
            }

            SoundData ret = null;
            bool singleton = config.singleton;
            string name = config.name;
            // For a singleton, a stored sound with this name that is not playing is replayed and
            // returned. One that is playing is returned as it is, and nothing new is created. With
            // no stored match, a new sound is built below.
            if (singleton)
            {
                ret = getSoundDataByName(name);
                if (ret != null && !ret.playing)
                {
                    ret.play();
                    return ret;
                }
            }

            if (ret == null)
            {
                ret = SoundData.dataWithConfig(config);
                ret.soundId = getMaxId();
                ret.play();

                bool needAdd = false;
                // Only non-one-shot types or singleton requests are kept; a plain SoundInfo("hit")
                // uses the one-shot default and is not stored, while a loop or BGM type is.
                if (ret.type != Sound.SoundDataTypeEffectOnce)
                {
                    needAdd = true;
                }

                if (needAdd || singleton)
                {
                    _sounds.Add(ret);
                }
            }

            return ret;
        }


        public void removeSoundById(int soundId)
        {
            SoundData sData = getSoundDataById(soundId);
            removeSoundByData(sData);
        }

        public void removeSoundByName(string name)
        {
            SoundData sData = getSoundDataByName(name);
            removeSoundByData(sData);
        }

        public void removeSoundByData(SoundData soundData)
        {
            removeSound(soundData);
        }

        private void removeSound(SoundData soundData)
        {
            if (soundData == null)
            {
                return;
            }

            // The sound is stopped even when it is not in the list; a missing index just ends the
            // call.
            soundData.stop();

            int index = _sounds.IndexOf(soundData);
            if (IntConvert.isNotFound(index))
            {
                return;
            }

            _sounds.RemoveAt(index);
        }

        public void removeAllSounds()
        {
            foreach (SoundData sound in _sounds.ToArray)
            {
                sound.stop();
            }
            _sounds.Clear();
        }

        public void removeAllBgm()
        {
            bool remove = false;
            foreach (SoundData sound in _sounds.ToArray)
            {
                if (sound.isBgm)
                {
                    sound.stop();
                    remove = true;
                }
            }

            // RemoveAll runs only when at least one BGM entry was found and stopped.
            if (remove)
            {
                _sounds.RemoveAll(x => x.isBgm);
            }
        }

        public void removeAllEffects()
        {
            bool remove = false;
            foreach (SoundData sound in _sounds.ToArray)
            {
                if (!sound.isBgm)
                {
                    sound.stop();
                    remove = true;
                }
            }

            if (remove)
            {
                _sounds.RemoveAll(x => !x.isBgm);
            }
        }

        /// <summary>
        /// Only BGM entries are paused; effects keep their state, and one-shots that were never
        /// stored are not reached.
        /// </summary>
        public void pauseAllBgm()
        {
            foreach (SoundData sound in _sounds.ToArray)
            {
                if (sound.isBgm)
                {
                    sound.pause();
                }
            }
        }

        public void resumeAllBgm()
        {
            foreach (SoundData sound in _sounds.ToArray)
            {
                if (sound.isBgm)
                {
                    sound.resume();
                }
            }
        }

        public void fadeOutBGM(float time)
        {
            foreach (SoundData sound in _sounds.ToArray)
            {
                if (sound.isBgm)
                {
                    sound.fadeOut(time);
                }
            }
        }

        /// <summary>
        /// Linear scan that returns the first match, or null.
        /// </summary>
        private SoundData getSoundDataById(int soundId)
        {
            foreach (SoundData sound in _sounds.ToArray)
            {
                if (sound.soundId == soundId)
                {
                    return sound;
                }
            }

            return null;
        }

        private SoundData getSoundDataByName(string name)
        {
            foreach (SoundData sound in _sounds.ToArray)
            {
                if (StringConvert.equals(sound.name, name))
                {
                    return sound;
                }
            }

            return null;
        }

        private SoundData getReusedSoundDataByName(string name)
        {
            foreach (SoundData sound in _sounds.ToArray)
            {
                if (!StringConvert.equals(sound.name, name))
                {
                    continue;
                }

                if (sound.playing)
                {
                    continue;
                }

                return sound;
            }

            return null;
        }


        public void cleanup()
        {
            // Pushes the stored BGM and effect volumes into the AL volume setters.
            Common.setALBGMVolume(Common.getBGMVolume());
            Common.setALSoundEffectVolume(Common.getSoundEffectVolume());
        }
    }

    public class BGMVolumeAction
    {

    }



}
