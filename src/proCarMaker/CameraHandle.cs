/*
 * Moves, rotates and zooms the main camera, mostly through DOTween tweens. The camera is read from
 * Camera.main once, in the constructor, so a camera tagged MainCamera must exist when the handler
 * is built. m_isMoveing acts as a lock: while an animated move runs, further animated moves and
 * SetCameraPos requests are ignored until the move tween completes. The mandatory setters pause
 * the running tweens, clear the lock and set the transform directly.
 */
using UnityEngine;
using DG.Tweening;

namespace proCarMaker
{
    public class CameraHandle
    {
        private Camera m_camMain;
        /// <summary>
        /// Set when a move tween starts; cleared by that tween's completion or by the mandatory
        /// setters.
        /// </summary>
        private bool m_isMoveing;
        private MainMono Com;
        private Tweener tweener;
        private Tweener rotaTweener;
        private Vector3 m_v3TargetPos;
        public CameraHandle()
        {
            m_camMain = Camera.main;
            m_v3TargetPos = new Vector3(0, 10, 0);
        }
        public void SetDefault()
        {
            __SetDefault();
        }
        public void SetCameraPos(Vector3 pos)
        {
            __SetCamera(pos);
        }
        /// <summary>
        /// 强制改变摄像机位置
        /// </summary>
        /// <param name="pos">Position.</param>
        public void SetMandatoryCamera(Vector3 pos)
        {
            __SetMandatoryCamera(pos);
        }
        public void SetMandatoryCameraRota(Vector3 pos)
        {
            __SetMandatoryCameraRota(pos);
        }

        /// <summary>
        /// 动画设置摄像机位置 此方法修改了镜头旋转角度
        /// </summary>
        /// <param name="pos">See paramätres.</param>
        public void AnimSetToPos(Vector3 pos, float time, System.Action callback = null)
        {
            // This overload passes a zero rotation, so the camera also turns back to Euler (0,0,0)
            // over the same time.
            __AnimSetToPos(pos, time, Vector3.zero, callback);
        }

        /// <summary>
        /// 动画设置摄像机位置和角度
        /// </summary>
        /// <param name="pos">Position.</param>
        /// <param name="time">Time.</param>
        /// <param name="rota">Rota.</param>
        public void AnimSetToPos(Vector3 pos, float time, Vector3 rota, System.Action callback = null)
        {
            __AnimSetToPos(pos, time, rota, callback);
        }

        public void AnimSetToPos2(Vector3 pos)
        {
            __AnimSetToPos2(pos);
        }

        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        public void SetFieldOfView(float view, float time)
        {
            __SetFieldOfView(view, time);
        }
        /// <summary>
        /// Sets the camera bg color.
        /// </summary>
        /// <param name="col">Col.</param>
        public void SetCameraBgColor(Color col)
        {
            __SetCameraBgColor(col);
        }
        public void FixedUpdate()
        {
            __FixedUpdate();
        }
        void __FixedUpdate()
        {

        }
        void __SetCamera(Vector3 pos)
        {
            if (!m_isMoveing)
            {
                // A target within 0.3 units is snapped to at once; anything farther is tweened
                // over 0.2 seconds.
                if (Vector3.Distance(m_camMain.transform.position, pos) < 0.3f)
                {
                    m_camMain.transform.position = pos;
                    return;
                }
                AnimSetToPos(pos, 0.2f);
            }
        }
        void __SetMandatoryCamera(Vector3 pos)
        {
            // A paused tween never fires its OnComplete, so the lock has to be cleared here by
            // hand.
            tweener.Pause();
            tweener = null;
            m_isMoveing = false;
            m_camMain.transform.position = pos;
        }
        void __SetMandatoryCameraRota(Vector3 rota)
        {
            // The rotation tween is paused as well, so it cannot turn the camera away from the
            // rotation set below.
            tweener.Pause();
            tweener = null;
            rotaTweener.Pause();
            m_isMoveing = false;
            m_camMain.transform.rotation = Quaternion.Euler(rota);
        }
        void __SetDefault()
        {
            // Puts the camera 10 units back on the z axis from the origin, facing down +z with no
            // rotation.
            m_camMain.transform.position = new Vector3(0, 0, -10);
            m_camMain.transform.rotation = Quaternion.Euler(Vector3.zero);
        }

        /// <summary>
        /// 动画设置摄像机位置 此方法修改了镜头旋转角度
        /// </summary>
        /// <param name="pos">See paramätres.</param>
        void __AnimSetToPos(Vector3 pos, float time, Vector3 rota, System.Action callback = null)
        {
            DoTweenMove(pos, rota, time, callback);
        }
        void __AnimSetToPos2(Vector3 pos)
        {
            m_v3TargetPos = pos;
        }
        void DoTweenMove(Vector3 pos, Vector3 rota, float time, System.Action callback = null)
        {
            if (!m_isMoveing)
            {
                m_isMoveing = true;
                // Only the move tween's completion clears m_isMoveing. The rotation tween runs for
                // the same time; a forced rotation stops it.
                tweener = m_camMain.transform.DOMove(pos, time).OnComplete(() =>
                {
                    m_isMoveing = false;
                    if (callback != null)
                    {
                        callback();
                    }
                });
                // DORotate takes Euler angles in degrees, so rota is given in the same form as
                // Quaternion.Euler uses.
                rotaTweener = m_camMain.transform.DORotate(rota, time);
            }
        }
        void __SetFieldOfView(float view, float time)
        {
            float start = m_camMain.fieldOfView;
            // Exact float comparison: only an identical current value skips the tween.
            if (start == view)
                return;
            DOTween.To((() =>
            {
                return start;
            }), ((v) =>
            {
                // Both lambdas capture start, so the getter always reports the last tweened value.
                start = v;
                m_camMain.fieldOfView = v;
            }), view, time)
            .OnComplete(() =>
            {
                // Sets the exact target at the end so the final field of view equals view.
                m_camMain.fieldOfView = view;
            });
        }
        void __SetCameraBgColor(int guan)
        {
            // guan counts from 1: guan 1 reads element 0, and guan 3 needs at least three colours.
            if (m_camMain != null && Com != null && Com.defaultHouseBgColor != null && Com.defaultHouseBgColor.Length >= guan)
            {
                m_camMain.backgroundColor = Com.defaultHouseBgColor[guan - 1];
            }
        }
        void __SetCameraBgColor(Color col)
        {
            // Uses Unity's object truth test, which is false both for null and for a destroyed
            // camera.
            if (m_camMain)
            {
                m_camMain.backgroundColor = col;
            }
        }
        void __RemoveAtAll()
        {

        }
    }
}
