/*
 * Holds the current level map. MouseUp drops a dragged car where the release point's screen ray
 * meets the map's Ground collider. RemoveAtAll destroys the map. Until SetMap is called, MouseUp
 * does nothing.
 */
using UnityEngine;

namespace proCarMaker
{
    /// <summary>
    /// 持有当前关卡地图，把拖拽松手的车放到松手点对应的地面上
    /// </summary>
    public class CarHandle
    {
        MainMono Com;
        GameObject m_map;

        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void Init()
        {
        }

        public void SetMap(GameObject map)
        {
            m_map = map;
        }

        public void MouseUp(Transform car, Vector3 start, Vector3 end)
        {
            __MouseUp(car, end);
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        void __MouseUp(Transform car, Vector3 end)
        {
            if (m_map == null)
                return;
            // 地面是地图下名为Ground的碰撞体；射线没打到地面时车不动，车保持原来的高度
            Collider ground = m_map.transform.Find("Ground").GetComponent<Collider>();
            RaycastHit hit;
            // The ray runs from the main camera through the release point in screen pixels and is
            // tested against the ground collider only, up to 100 units.
            if (ground.Raycast(Camera.main.ScreenPointToRay(end), out hit, 100))
            {
                // Only x and z come from the hit point, so the car keeps its height above the
                // ground.
                car.position = new Vector3(hit.point.x, car.position.y, hit.point.z);
            }
        }

        void __RemoveAtAll()
        {
            if (m_map != null)
                Object.Destroy(m_map);
            m_map = null;
        }
    }
}
