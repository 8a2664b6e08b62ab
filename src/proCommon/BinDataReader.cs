/*
 * Parses the plant and exp tables once, in Init, from bytes supplied by ResManager, decoded as
 * UTF-8 and mapped by LitJson into lists; level lookups index those lists directly.
 */
using System.Collections.Generic;
using System.Text;
using DataBase;
using LitJson;

namespace proCommon
{
    //配置表:Resources/Config 下的 JSON,行按等级排列(等级从 1 开始)
    public class BinDataReader : Singleton<BinDataReader>
    {
        private List<PlantConfigDefine> m_plantList;
        private List<ExpConfigDefine> m_expList;

        public List<PlantConfigDefine> GetPlantConfigList()
        {
            return m_plantList;
        }

        public PlantConfigDefine GetPlantConfigData(int lv)
        {
            // Level 1 is index 0, and a level below 1 or past the last row throws
            // ArgumentOutOfRangeException.
            return m_plantList[lv - 1];
        }

        public ExpConfigDefine GetExpConfigData(int lv)
        {
            return m_expList[lv - 1];
        }

        protected override void Init()
        {
            m_plantList = __Read<PlantConfigDefine>("Config/PlantConfig");
            m_expList = __Read<ExpConfigDefine>("Config/ExpConfig");
        }

        protected override void UnInit()
        {
        }

        List<T> __Read<T>(string path)
        {
            return JsonMapper.ToObject<List<T>>(Encoding.UTF8.GetString(ResManager.Instance.LoadDataConfig(path)));
        }
    }
}
