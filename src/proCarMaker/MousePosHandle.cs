/*
 * Tracks left-button presses on objects in physics layer 8 and reports each finished drag to
 * MainManager. Init hooks __Update into MainManager's update loop, and RemoveAtAll unhooks it. A
 * press over UI is ignored until release. A press that hits a layer-8 collider records the object
 * and its starting screen point. On release, the object and the start and end screen points go to
 * MainManager.MouseUp, and the drag state is cleared.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace proCarMaker
{
    public class MousePosHandle
    {
        MainMono Com;

        Vector2 m_v2Scene;

        bool m_isDraw;

        Transform dragGameObject; // 被拖拽的物体

        LayerMask canDrag;

        // 用于记录被拖拽物体以及实时的鼠标屏幕坐标位置

        Vector3 offset;
        bool isPicking;
        Vector3 targetScreenPoint;

        Vector3 m_v3LastPos;

        bool m_isEnterUI;

        Vector3 startPos;

        public void Init()
        {
            __Init();
        }

        public void SetCom(MainMono com)
        {
            __SetCom(com);
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        public bool GetIsPicking()
        {
            return isPicking;
        }

        public void __Init()
        {
            MainManager.Instance.RegisterUpdate(__Update);
            m_v2Scene = new Vector2(Screen.width, Screen.height);

            // Mask with only bit 8 set (1 << 8 = 256), so the raycast sees no other layer.
            canDrag = 1 << 8;
        }

        public void __SetCom(MainMono com)
        {
            this.Com = com;
        }

        void __Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Reads touch 0 when there is one, else the mouse pointer.
                __EtnerUICheck();
                // m_isEnterUI stays set from press to release, so a press that begins on UI never
                // picks or reports anything.
                if (!m_isEnterUI)
                {
                    CheckGameObject();
                }
            }

            if (!m_isEnterUI)
            {
                if (isPicking) // 如果拾取物品

                {
                    Vector3 temp = new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z);

                    Camera.main.ScreenToWorldPoint(temp);
                }
            }

            if (Input.GetMouseButtonUp(0)) // 鼠标左键放开

            {
                isPicking = false;
                if (!m_isEnterUI)
                {
                    // dragGameObject is still null when the press hit nothing, so a plain click
                    // reports nothing.
                    if (dragGameObject != null)
                    {
                        Debug.Log("开始位置：" + startPos + "  结束位置" + Input.mousePosition);
                        MainManager.Instance.MouseUp(dragGameObject, startPos, Input.mousePosition);
                        startPos = Vector3.zero;
                        dragGameObject = null;
                    }
                }
                // Cleared on every release so the next press is judged afresh.
                m_isEnterUI = false;
            }

            if (isPicking)
            {
                // isPicking is only set together with dragGameObject, and release clears it before
                // this point, so the read never meets a null.
                m_v3LastPos = dragGameObject.position;
            }
        }

        void __EtnerUICheck()
        {
            var pointerId = Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1;

            
            m_isEnterUI = EventSystem.current.IsPointerOverGameObject(pointerId);
        }


        /// <summary>
        /// 检测是否可拖拽
        /// </summary>
        /// <returns></returns>

        bool CheckGameObject()

        {
            // 使用射线体检测

            RaycastHit hit;

            // The ray runs from the main camera through the pointer for at most 100 units, and the
            // closest hit is used.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100, canDrag))

            {
                {
                    isPicking = true;
                    // startPos is kept while a drag is already recorded, so a repeat press before
                    // release does not move the start point.
                    if (dragGameObject == null)
                        startPos = Input.mousePosition;
                    dragGameObject = hit.collider.gameObject.transform;

                    // 如果射线检测到被拾取物体

                    targetScreenPoint = Camera.main.WorldToScreenPoint(dragGameObject.position);

                    return true;
                }
            }

            return false;
        }


        void __RemoveAtAll()
        {
            MainManager.Instance.UnregisterUpdate(__Update);
        }
    }
}
