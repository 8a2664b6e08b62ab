/*
 * A lazily created single instance holding the audio, camera, delay and gold handles. SetComponent
 * must come before Init, because Init passes the stored MainMono to the audio and camera handles;
 * calling PlayAudio, DelayCall or FixedUpdata before Init finds the handles unset. DelayOperation
 * uses only MainMono, so it needs only SetComponent.
 */
namespace proCarMaker
{
    /// <summary>
    /// 声音、延时、摄像机与金币工具；SetComponent 之后 Init 建好全部 handle
    /// </summary>
    public class ToolsManager
    {
        /// <summary>
        /// Created on first use of Instance.
        /// </summary>
        private static ToolsManager instance;

        AudioHandle Ah;
        CameraHandle Cah;
        DelayHandle Dh;
        public GoldHandle Gh;
        public MainMono Com;

        /// <summary>
        /// Private, so Instance is the only way to get the object.
        /// </summary>
        private ToolsManager()
        { }
        public static ToolsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ToolsManager();
                }
                return instance;
            }
        }
        public void SetComponent(MainMono com)
        {
            Com = com;
        }
        public void Init()
        {
            Ah = new AudioHandle();
            Ah.SetCom(Com);
            Ah.Init();

            Cah = new CameraHandle();
            Cah.SetCom(Com);

            Gh = new GoldHandle();
            // Gh is public, so other code reaches the gold handle directly.
            Gh.Init();

            Dh = new DelayHandle();
        }
        public void PlayAudio(int index, bool loop = false)
        {
            Ah.PlayIndex(index, loop);
        }
        /// <summary>
        /// 背景音乐总是循环
        /// </summary>
        public void PlayBgAudio(int index, bool loop = false)
        {
            // The audio handle plays background music by index.
            Ah.PlayBGIndex(index);
        }
        public void SwitchBgAudio(bool bo)
        {
            Ah.SwitchBgAudio(bo);
        }
        public void SwitchAudio(bool bo)
        {
            Ah.SwitchAudio(bo);
        }
        /// <summary>
        /// 受 timeScale 影响的延时
        /// </summary>
        public strDelay DelayCall(float time, System.Action callback)
        {
            // Returns the strDelay that DelayHandle gives back.
            return Dh.DelayCall(time, callback);
        }
        /// <summary>
        /// 不受 timeScale 影响的延时
        /// </summary>
        public void DelayOperation(float time, System.Action callback)
        {
            Com.DelayOperation(time, callback);
        }
        public void FixedUpdata()
        {
            // Forwards to the camera handle; it runs only when the caller drives it from a fixed
            // step.
            Cah.FixedUpdate();
        }
    }
}
