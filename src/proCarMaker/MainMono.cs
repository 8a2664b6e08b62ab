/*
 * Scene entry component: Start seeds first-run PlayerPrefs, builds the pool of effect sources,
 * then wires itself into MainManager, ToolsManager, DataManager and UIManager before it opens the
 * main panel, starts the background music and launches the one-second tick. Update and FixedUpdate
 * forward frame calls to the managers. It also loads images into RawImages from Resources, local
 * files or the web through coroutines, and runs unscaled-time delayed callbacks. DelayHandle keeps
 * a separate timer list that MainManager's update event drives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using proCarMaker;
using UnityEngine.UI;

namespace proCarMaker
{
    public class MainMono : MonoBehaviour
    {
        public Transform m_tranCanvas;
        public Transform m_tranEffectGroup;
        public Transform m_tranBg;
        public Transform m_tranBoxGroup;

        public RenderTexture m_renGet;
        public RenderTexture m_renWin;

        public AudioSource m_auBG;
        public AudioSource m_auFront;
        public AudioSource m_auFrontLoop;
        public List<AudioSource> m_listAudio;

        /// <summary>
        /// Number of copies of m_auFront that CreateAudio adds to m_listAudio.
        /// </summary>
        public int AudioNumber;

        public TextAsset m_txtDataName;
        public TextAsset m_txtDataIcon;

        public Color[] defaultHouseBgColor;

        HB_JsonData data;


        public void ReadPictrue(int index, RawImage raw)
        {
            __ReadPictrue(index, raw);
        }
        public void ReadNetImage(string pathf, System.Action<object> callback)
        {
            StartCoroutine(LoadImage(pathf, callback));
        }
        public void ReadWinPictrue(RawImage raw)
        {
            __ReadWinPictrue(raw);
        }
        public void ReadNetImage2(string pathf, Vector2 size, RawImage raw)
        {
            StartCoroutine(GetText(pathf, size, raw));
        }
        public void DelayOperation(float time, System.Action callback)
        {
            StartCoroutine(Delay(time, callback));
        }
        void Start()
        {
            // A missing key reads as 0, so only the first run reaches this block. It sets MyBest
            // to 1 and turns on the two audio switches that AudioHandle checks.
            if (PlayerPrefs.GetInt("MyBest") <= 0)
            {
                PlayerPrefs.SetInt("MyBest", 1);
                PlayerPrefs.SetString("FMouseSwitch", "true");
                PlayerPrefs.SetString("BGSoundSwitch", "true");
            }

            // The pool is filled before any manager is set up, so code that reads m_listAudio sees
            // the finished list.
            CreateAudio();
            // SetComponent has to come first, because MainManager.Init passes Com to the handlers
            // it creates.
            MainManager.Instance.SetComponent(this);
            MainManager.Instance.Init();
            ToolsManager.Instance.SetComponent(this);
            ToolsManager.Instance.Init();
            proCommon.DataManager.Instance.SetComponent(this);
            UIManager.Instance.SetComponent(this);
            UIManager.Instance.Init();
            UIManager.Instance.ShowPanel<PanelMain>(panelLevel.Normal);
            ToolsManager.Instance.PlayBgAudio((int)BgMusicIndex.MainBg, false);
            StartCoroutine(OnOneSecond());
        }

        private void FixedUpdate()
        {
            ToolsManager.Instance.FixedUpdata();
        }
        private void Update()
        {
            MainManager.Instance.InvokeUpdate();
        }
        IEnumerator OnOneSecond()
        {
            while (true)
            {
                // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the ticks stop.
                yield return new WaitForSeconds(1);
                MainManager.Instance.InvokeOneSecond();
            }
        }
        void __ReadPictrue(int index, RawImage raw)
        {
            if (!__GetHouseDefault(index, raw))
            {
                // The concatenated string is still used as a format, so its "{0}" takes the index;
                // for example 40 gives .../House40.jpg in persistentDataPath.
                string pathf = string.Format("file:///" + Application.persistentDataPath + "/House{0}.jpg", index);
                StartCoroutine(LoadImage(pathf, raw));
            }
        }

        bool __GetHouseDefault(int index, RawImage raw)
        {
            // Indices up to 36 are first looked up in Resources. The RawImage receives the result
            // even when it is null, and a missing resource falls back to the file load.
            if (index <= 36)
            {
                Texture tex = Resources.Load(string.Format("LobbyPicture/house{0}", index)) as Texture;
                if (raw != null)
                {
                    raw.texture = tex;
                }
                if (tex != null)
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        void __ReadWinPictrue(RawImage raw)
        {
            string pathf = "file:///" + Application.persistentDataPath + "/Win.jpg";
            StartCoroutine(LoadImage(pathf, raw));
        }

        /// <summary>
        /// This overload takes a RawImage; on an error, or if the request is not done, it assigns a
        /// fallback texture from Resources instead.
        /// </summary>
        public IEnumerator LoadImage(string path, RawImage callback)
        {
            using (WWW www = new WWW(path))
            {
                yield return www;
                if (www.error != null)
                {
                    if (callback != null)
                    {
                        Texture tex = Resources.Load("Default/6666667") as Texture;
                        callback.texture = tex;
                    }
                }
                else if (www.isDone)
                {
                    if (callback != null)
                    {
                        callback.texture = www.texture;
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        Texture tex = Resources.Load("Default/6666667") as Texture;
                        callback.texture = tex;
                    }
                }
            }
        }

        /// <summary>
        /// This overload takes an Action&lt;object&gt; and calls it only on success, so a failed
        /// load calls nothing. ReadNetImage passes an Action&lt;object&gt; and reaches this
        /// overload.
        /// </summary>
        IEnumerator LoadImage(string pathf, System.Action<object> callback)
        {
            using (WWW www = new WWW(pathf))
            {
                yield return www;
                if (www.error == null && www.isDone)
                {
                    if (callback != null)
                    {
                        callback(www.texture);
                    }
                }
            }
        }

        IEnumerator GetText(string pathf, Vector2 size, RawImage raw)
        {
            using (UnityWebRequest www = UnityWebRequest.Get(pathf))
            {
                yield return www.Send();
                // A failure is only logged, and the RawImage keeps its current texture.
                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.Log(www.error);
                }
                else
                {
                    int width = (int)size.x;
                    int height = (int)size.y;
                    byte[] data = www.downloadHandler.data;
                    // The size is only a starting value: LoadImage resizes the texture to the
                    // decoded image's dimensions.
                    Texture2D texture = new Texture2D(width, height);
                    texture.LoadImage(data);
                    yield return new WaitForSeconds(0.01f);
                    raw.texture = texture;
                    yield return new WaitForSeconds(0.01f);
                    Resources.UnloadUnusedAssets();
                }
            }
        }

        IEnumerator Delay(float time, System.Action callback)
        {
            // Counts unscaled time, so the callback still fires while Time.timeScale is 0; a
            // 0.5-second delay at 60 frames per second takes about 30 frames.
            for (float timer = 0; timer < time; timer += Time.unscaledDeltaTime)
            {
                // Unity treats a yielded float like null, so each step waits one frame.
                yield return Time.unscaledDeltaTime;
            }
            callback();
        }

        void CreateAudio()
        {
            m_listAudio = new List<AudioSource>();
            // Each copy keeps m_auFront's settings and is parented under this object.
            for (int i = 0; i < AudioNumber; i++)
            {
                GameObject tmpObj = Instantiate(m_auFront.gameObject);
                if (tmpObj != null)
                {
                    AudioSource au = tmpObj.GetComponent<AudioSource>();
                    tmpObj.transform.SetParent(transform);
                    m_listAudio.Add(au);
                }
            }
        }
    }
    /// <summary>
    /// Handle returned by DelayHandle.DelayCall: delayTime counts down each update, and passing the
    /// handle to RemoveAllDelay cancels it.
    /// </summary>
    public class strDelay
    {
        public float delayTime;
        public System.Action callback;
    }
    /// <summary>
    /// Keeps timers in a list that is ticked by MainManager's update event. The constructor
    /// registers that tick, so MainManager.Init must have run first, or the registration is
    /// dropped.
    /// </summary>
    public class DelayHandle
    {
        private List<strDelay> m_list;
        private List<int> m_listDelete;

        public DelayHandle()
        {
            __Init();
        }
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }
        /// <summary>
        /// 延时
        /// </summary>
        /// <param name="time"></param>
        /// <param name="callback"></param>
        public strDelay DelayCall(float time, System.Action callback)
        {
            return __DelayCall(time, callback);
        }


        /// <summary>
        /// 移除延时
        /// </summary>
        /// <param name="data"></param>
        public void RemoveAllDelay(strDelay data)
        {
            __RemoveAllDelay(data);
        }

        void __Init()
        {
            m_list = new List<strDelay>();
            MainManager.Instance.RegisterUpdate(__Update);
        }
        void __Update()
        {
            for (int i = 0; i < m_list.Count; i++)
            {
                if (m_list[i] != null)
                {
                    // Uses scaled deltaTime, unlike MainMono.Delay. A 1.0-second delay at 0.02
                    // seconds per frame fires on the 50th update.
                    m_list[i].delayTime -= Time.deltaTime;
                    // An entry whose callback is null keeps counting down and is never removed by
                    // this branch.
                    if (m_list[i].delayTime <= 0 && m_list[i].callback != null)
                    {
                        m_list[i].callback();
                        // The callback runs before the slot is cleared. A DelayCall made inside it
                        // appends to the list, and because Count is re-read, the new entry is
                        // processed in this same loop.
                        m_list[i] = null;
                    }
                }
                // 已触发的和被移除（置空）的延时，都按下标记下，循环后删掉
                if (m_list[i] == null)
                {
                    if (m_listDelete == null)
                    {
                        m_listDelete = new List<int>();
                    }
                    m_listDelete.Add(i);
                }
            }
            if (m_listDelete != null)
            {
                // Removing from the highest recorded index down keeps the lower indices valid; for
                // recorded indices [1,3], index 3 goes first, then 1.
                for (int j = m_listDelete.Count - 1; j >= 0; j--)
                {
                    m_list.RemoveAt(m_listDelete[j]);
                    if (j == 0)
                    {
                        // The list is dropped after its last entry is processed, so the next
                        // update starts from an empty list.
                        m_listDelete = null;
                    }
                }
            }
        }
        void __RemoveAtAll()
        {
            // 就地置空而不换新表，Update 遍历中调用时下标仍然有效
            for (int i = 0; i < m_list.Count; i++)
            {
                m_list[i] = null;
            }
            m_listDelete = new List<int>();
        }
        strDelay __DelayCall(float time, System.Action callback)
        {
            // The list is created again here if it is missing.
            if (m_list == null)
            {
                m_list = new List<strDelay>();
            }
            strDelay tmpData = new strDelay();
            tmpData.delayTime = time;
            tmpData.callback = callback;
            m_list.Add(tmpData);
            return tmpData;
        }
        void __RemoveAllDelay(strDelay data)
        {
            // strDelay does not override Equals, so IndexOf finds the exact handle. An unknown or
            // already fired handle gives -1 and is ignored, and a cancelled slot is swept on the
            // next update.
            int index = m_list.IndexOf(data);
            if (index >= 0)
            {
                m_list[index] = null;
            }
        }
    }
}
