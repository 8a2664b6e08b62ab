/*
 * Holds the player's save and relays value changes to subscribers. Init loads the save file under
 * persistentDataPath if it is present, or else starts from GameData defaults and writes them out
 * at once. SaveByJson rewrites the whole file from the current data, so changes to data persist
 * only after it is called.
 */
using System;
using System.IO;
using LitJson;
using proCarMaker;
using UnityEngine;

namespace proCommon
{
    //玩家存档:首次访问时读取 persistentDataPath/GameData.json,没有则新建并保存
    public class DataManager : Singleton<DataManager>
    {
        public GameData data;
        public int MoneyExp;
        public int Parameter1Exp;
        public int Parameter2Exp;
        public Action<string> OnMoneyChange;
        public Action<int> OnParameter1Change;
        public Action<int> OnParameter2Change;
        private MainMono m_com;
        private string m_path;

        public void SetComponent(MainMono com)
        {
            m_com = com;
        }

        public void SaveByJson()
        {
            __SaveByJson();
        }

        public void InvokeMoneyChange(string money)
        {
            // The Invoke methods do nothing when no handler is attached.
            if (OnMoneyChange != null) OnMoneyChange(money);
        }

        public void InvokeParameter1Change(int value)
        {
            if (OnParameter1Change != null) OnParameter1Change(value);
        }

        public void InvokeParameter2Change(int value)
        {
            if (OnParameter2Change != null) OnParameter2Change(value);
        }

        protected override void Init()
        {
            m_path = Path.Combine(Application.persistentDataPath, "GameData.json");
            if (File.Exists(m_path))
            {
                data = JsonMapper.ToObject<GameData>(File.ReadAllText(m_path));
                return;
            }
            data = new GameData();
            __SaveByJson();
        }

        protected override void UnInit()
        {
        }

        void __SaveByJson()
        {
            // Ensures the folder exists before writing, and does nothing when it already exists.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(m_path, JsonMapper.ToJson(data));
        }
    }
}
