/*
 * Plays background music and sound effects on AudioSources taken from the MainMono given to
 * SetCom, so SetCom must come before Init. Background music and looping effects each use one
 * dedicated source and remember the current index, so asking again for the same index does not
 * restart it. One-shot effects go to the first idle source in a shared pool, and a parallel list
 * records which index each pooled source last started so StopIndex can find it. Clips load by
 * index from Resources through two switch tables, and PlayerPrefs switches and volume values in
 * the DataManager data gate playback.
 */
using System.Collections.Generic;
using UnityEngine;
using proCommon;

namespace proCarMaker
{
    public class AudioHandle
    {
        private MainMono Com;
        private AudioSource audioBg;
        private AudioSource audioFrLoop;
        /// <summary>
        /// Index of the looping effect last started on audioFrLoop; -1 means none, and the stop and
        /// switch-off paths reset it to -1.
        /// </summary>
        private int CurBgIndex;
        private int CurIndexLoop;
        private List<AudioSource> m_listAudioNew;
        /// <summary>
        /// Runs parallel to m_listAudioNew: slot i holds the effect index last started on source i,
        /// or -1. A slot keeps its index after the clip ends on its own.
        /// </summary>
        private List<int> m_listCurIndex;
        GameData gameData;
        public void PlayBGIndex(int index)
        {
            __PlayBGIndex(index);
        }
        public void PlayIndex(int index, bool loop)
        {
            __PlayIndex(index, loop);
        }
        public void StopIndex(int index)
        {
            __StopIndex(index);
        }
        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void Init()
        {
            __Init();
        }
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        /// <param name="bo">背景音乐开关</param>
        public void SwitchBgAudio(bool bo)
        {
            __SwitchBgAudio(bo);
        }

        /// <param name="bo">音效开关</param>
        public void SwitchAudio(bool bo)
        {
            __SwitchAudio(bo);
        }
        /// <summary>
        /// 返回播放音效
        /// </summary>
        /// <param name="index">音效索引</param>
        public AudioClip GetAudio(int index)
        {
            return __GetAudio(index);
        }
        public void StopAtAll()
        {
            __StopAtAll();
        }
        void __Init()
        {
            // Game data must already exist in the DataManager singleton, because both play paths
            // read its volume values without a null check.
            gameData = Singleton<DataManager>.Instance.data;
            // Shares the list object with Com.m_listAudio rather than copying it, so the pool is
            // whatever MainMono.CreateAudio built.
            m_listAudioNew = Com.m_listAudio;
            audioBg = Com.m_auBG;
            audioFrLoop = Com.m_auFrontLoop;
            // Builds one -1 slot per pooled source, for example [-1,-1,-1,-1] for four sources,
            // which keeps m_listCurIndex the same length as the pool.
            __ResetIndex();
            CurBgIndex = -1;
            CurIndexLoop = -1;
        }
        void __ResetIndex()
        {
            // A new list replaces the old one on each call, so every recorded index is forgotten
            // at once.
            m_listCurIndex = new List<int>();
            if (m_listAudioNew != null)
            {
                for (int i = 0; i < m_listAudioNew.Count; i++)
                {
                    m_listCurIndex.Add(-1);
                }
            }
        }

        void __StopAtAll()
        {
            // Stops only the pooled one-shot sources; the background and looping sources keep
            // playing.
            if (m_listAudioNew != null && m_listAudioNew.Count > 0)
            {
                for (int i = 0; i < m_listAudioNew.Count; i++)
                {
                    m_listAudioNew[i].Stop();
                }
                __ResetIndex();
            }
        }
        void __PlayBGIndex(int index)
        {
            // Same index means the track is already chosen. CurBgIndex is only set after both
            // gates below pass, so a request blocked by a switch can succeed on a later call.
            if (CurBgIndex == index)
                return;
            // Only the exact string "false" blocks playback. A missing key reads as an empty
            // string and lets music play.
            if (PlayerPrefs.GetString("BGSoundSwitch") == "false")
                return;
            if (gameData.yinYueValue == 0)
            {
                return;
            }
            CurBgIndex = index;
            audioBg.Stop();
            audioBg.loop = true;
            // __GetBGAudio maps only 0 and 1 to clips; any other index leaves the source without a
            // clip.
            audioBg.clip = __GetBGAudio(index);
            audioBg.Play();
        }
        void __PlayIndex(int index, bool loop = false)
        {
            // A repeat looping request for the same index is ignored only while the loop is still
            // audible; if it has stopped, the code below restarts it.
            if (CurIndexLoop == index && loop)
            {
                if (audioFrLoop.isPlaying)
                {
                    return;
                }
            }
            if (PlayerPrefs.GetString("FMouseSwitch") == "false")
                return;
            if (gameData.yinXiaoValue == 0)
            {
                return;
            }
            if (loop)
            {
                // Only one looping effect can exist at a time; a new index replaces the current
                // loop.
                CurIndexLoop = index;
                audioFrLoop.Stop();
                audioFrLoop.loop = loop;
                audioFrLoop.clip = __GetAudio(index);
                audioFrLoop.Play();
            }
            else
            {
                // Picks the first non-null idle source. With three sources where 0 and 1 are
                // playing, the clip goes to source 2 and slot 2 records the index. If every source
                // is busy the sound is dropped.
                for (int i = 0; i < m_listAudioNew.Count; i++)
                {
                    if (m_listAudioNew[i] != null)
                    {

                        if (!m_listAudioNew[i].isPlaying)
                        {
                            m_listCurIndex[i] = index;
                            m_listAudioNew[i].Stop();
                            m_listAudioNew[i].loop = loop;
                            m_listAudioNew[i].clip = __GetAudio(index);
                            m_listAudioNew[i].Play();
                            break;
                        }
                    }
                }
            }

        }
        void __StopIndex(int index)
        {
            // A match on the looping index stops only the loop; the pool is not searched in that
            // case.
            if (CurIndexLoop == index)
            {
                audioFrLoop.Stop();
                CurIndexLoop = -1;
            }
            else
            {
                // Stops just the first pooled source recorded with this index, even if several
                // sources share it.
                for (int i = 0; i < m_listCurIndex.Count; i++)
                {
                    if (m_listCurIndex[i] == index)
                    {
                        m_listAudioNew[i].Stop();
                        m_listCurIndex[i] = -1;
                        break;
                    }
                }
            }
        }
        void __RemoveAtAll()
        {
            // Turns off effects only; background music is left as it is.
            __SwitchAudio(false);
        }


        /// <param name="bo">背景音乐开关</param>
        void __SwitchBgAudio(bool bo)
        {
            if (bo)
            {
                // Restarts the current clip without changing CurBgIndex, so the gates in
                // __PlayBGIndex are not checked here.
                audioBg.Play();
            }
            else
            {
                audioBg.Stop();
                // Clearing the index lets a later PlayBGIndex with the same index start the music
                // again instead of returning early.
                CurBgIndex = -1;
            }
        }

        /// <param name="bo">音效开关</param>
        void __SwitchAudio(bool bo)
        {
            // Turning effects on calls Play on every pooled source and on the loop source with
            // whatever clip each still holds; the PlayerPrefs and volume gates are not checked.
            if (bo)//true播放
            {
                if (m_listAudioNew != null && m_listAudioNew.Count > 0)
                {
                    for (int i = 0; i < m_listAudioNew.Count; i++)
                    {
                        m_listAudioNew[i].Play();
                    }
                }
                audioFrLoop.Play();
            }
            else
            {
                if (m_listAudioNew != null && m_listAudioNew.Count > 0)
                {
                    for (int i = 0; i < m_listAudioNew.Count; i++)
                    {
                        m_listAudioNew[i].Stop();
                        // Indexes m_listCurIndex with the pool's index, relying on both lists
                        // having the same length as set by __ResetIndex.
                        m_listCurIndex[i] = -1;
                    }
                }
                audioFrLoop.Stop();
                CurIndexLoop = -1;
            }
        }
        AudioClip __GetBGAudio(int index)
        {
            // An empty path marks an index with no table entry, which makes the method return
            // null.
            string pathf = "";
            switch (index)
            {
                case 0: pathf = string.Format("Audio/{0}", "mainBgm"); break;
                case 1: pathf = string.Format("Audio/{0}", "gameBgm"); break;
            }
            if (!string.IsNullOrEmpty(pathf))
            {
                // Resources.Load takes a path relative to a Resources folder without the file
                // extension; the 'as' cast gives null if the asset is missing or is not an
                // AudioClip.
                return Resources.Load(pathf) as AudioClip;
            }
            else
                return null;
        }

        AudioClip __GetAudio(int index)
        {
            string pathf = "";
            // Indices 0 to 38 are mapped; for example 12 gives "Audio/Enemy/menZombieDie1". Any
            // other index returns null, and playing it leaves the chosen source without a clip.
            switch (index)
            {
                case 0: pathf = string.Format("Audio/{0}", "touchButton"); break;
                case 1: pathf = string.Format("Audio/UI/{0}", "doubleFire"); break;
                case 2: pathf = string.Format("Audio/UI/{0}", "aIHeCheng"); break;
                case 3: pathf = string.Format("Audio/{0}", "GetSkin"); break; //获取皮肤
                case 4: pathf = string.Format("Audio/{0}", "Shield"); break;// 护盾
                case 5: pathf = string.Format("Audio/{0}", "Speed"); break;//加速
                case 6: pathf = string.Format("Audio/{0}", "Arrow"); break;
                case 7: pathf = string.Format("Audio/{0}", "gameFail"); break; //失败
                case 8: pathf = string.Format("Audio/{0}", "gamePass"); break; //通关
                case 9: pathf = string.Format("Audio/{0}", "strengUp"); break;
                case 10: pathf = string.Format("Audio/Fruit/{0}", "cherryBoom"); break; //爆炸
                case 11: pathf = string.Format("Audio/Fruit/{0}", "cherryUp"); break; //投掷
                //僵尸
                case 12: pathf = string.Format("Audio/Enemy/{0}", "menZombieDie1"); break;
                case 13: pathf = string.Format("Audio/Enemy/{0}", "menZombieDie2"); break;
                case 14: pathf = string.Format("Audio/Enemy/{0}", "menZombieDie3"); break;
                case 15: pathf = string.Format("Audio/Enemy/{0}", "menZombieDie4"); break;
                case 16: pathf = string.Format("Audio/Enemy/{0}", "womenZombieDie1"); break;
                case 17: pathf = string.Format("Audio/Enemy/{0}", "womenZombieDie2"); break;
                case 18: pathf = string.Format("Audio/Enemy/{0}", "EliteDie1"); break; //精英死亡
                case 19: pathf = string.Format("Audio/Enemy/{0}", "EliteDie2"); break;
                case 20: pathf = string.Format("Audio/Enemy/{0}", "BossDie1"); break; //boss死亡
                case 21: pathf = string.Format("Audio/Enemy/{0}", "BossDie2"); break;
                case 22: pathf = string.Format("Audio/Enemy/{0}", "BossDie3"); break;
                case 23: pathf = string.Format("Audio/Fruit/{0}", "dianFire1"); break;
                case 24: pathf = string.Format("Audio/Fruit/{0}", "dianFire2"); break;
                case 25: pathf = string.Format("Audio/Fruit/{0}", "dianFire3"); break;
                case 26: pathf = string.Format("Audio/Fruit/{0}", "dianFire4"); break;
                case 27: pathf = string.Format("Audio/Fruit/{0}", "paoFire1"); break;
                case 28: pathf = string.Format("Audio/Fruit/{0}", "paoFire2"); break;
                case 29: pathf = string.Format("Audio/Fruit/{0}", "paoFire3"); break;
                case 30: pathf = string.Format("Audio/Fruit/{0}", "paoFire4"); break;
                case 31: pathf = string.Format("Audio/Fruit/{0}", "lightFire1"); break;
                case 32: pathf = string.Format("Audio/Fruit/{0}", "lightFire2"); break;
                case 33: pathf = string.Format("Audio/Fruit/{0}", "lightFire3"); break;
                case 34: pathf = string.Format("Audio/Fruit/{0}", "lightFire4"); break;
                case 35: pathf = string.Format("Audio/Fruit/{0}", "paoBoom1"); break; //爆炸
                case 36: pathf = string.Format("Audio/Fruit/{0}", "paoBoom2"); break;
                case 37: pathf = string.Format("Audio/Fruit/{0}", "paoBoom3"); break;
                case 38: pathf = string.Format("Audio/Fruit/{0}", "paoBoom4"); break;

            }
            if (!string.IsNullOrEmpty(pathf))
            {
                return Resources.Load(pathf) as AudioClip;
            }
            else
                return null;
        }
    }
}
