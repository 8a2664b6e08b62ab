/*
 * Holds the player's money, best score and two extra counters in memory, and mirrors each one to
 * PlayerPrefs under its own key. Init must run first to load the stored values. Changes go through
 * the IncomeExpenses methods: they add gains, refuse spends larger than the balance, raise a
 * DataManager change event on every attempt and save the changed value at once. The public methods
 * only forward to the double-underscore versions.
 */
using UnityEngine;
using proCommon;
using DataBase;

namespace proCarMaker
{
    public class GoldHandle
    {
        private int m_myMoney;
        private int m_myBest;

        /// <summary>
        /// These counters follow the same rules as money, each with its own key, event and
        /// DataManager total.
        /// </summary>
        private int m_myParameter1;
        private int m_myParameter2;

        public int GetParameter1()
        {
            return __GetParameter1();
        }

        public bool IncomeExpensesParameter1(int InEx)
        {
            return __IncomeExpensesParameter1(InEx);
        }

        public int GetParameter2()
        {
            return __GetParameter2();
        }

        public bool IncomeExpensesParameter2(int InEx)
        {
            return __IncomeExpensesParameter2(InEx);
        }

        public int GetMyBest()
        {
            return m_myBest;
        }

        public void SetMyBest(int source)
        {
            __SetBest(source);
        }

        public int GetGold()
        {
            return __GetMoney();
        }

        public void SetGold(int i)
        {
            __SetGold(i);
        }

        public bool IncomeExpensesMoney(int InEx)
        {
            return __IncomeExpensesMoney(InEx);
        }

        public string GetStrGold()
        {
            return __GetStrGold();
        }

        public void Init()
        {
            __Init();
        }

        public string CountStringGold(int money)
        {
            return __CountStringGold(money);
        }

        public void SaveMoneyData()
        {
            __SaveMoneyData();
        }

        int __GetMoney()
        {
            return m_myMoney;
        }

        /// <summary>
        /// Overwrites money with no balance check and no change event, then saves all three values,
        /// not just money.
        /// </summary>
        void __SetGold(int i)
        {
            m_myMoney = i;
            __SaveMoneyData();
        }

        int __GetParameter1()
        {
            return m_myParameter1;
        }

        void __SetParameter1(int Parameter1)
        {
            m_myParameter1 = Parameter1;
        }

        void __SetParameter2(int Parameter2)
        {
            m_myParameter2 = Parameter2;
        }

        int __GetParameter2()
        {
            return m_myParameter2;
        }

        string __GetStrGold()
        {
            return __CountStringGold(m_myMoney);
        }

        void __SaveMoneyData()
        {
            __SaveMyMoney();
            __SaveMyParameter1();
            __SaveMyParameter2();
        }

        /// <summary>
        /// A zero or positive InEx is a gain and is added to both the balance and
        /// DataManager.MoneyExp. A negative InEx is a spend and goes through only if the balance
        /// covers it: with 50, -30 leaves 20 and returns true, while -80 leaves 50 and returns
        /// false. The change event fires in every branch, so the display refreshes even after a
        /// refused spend.
        /// </summary>
        bool __IncomeExpensesMoney(int InEx)
        {
            if (InEx >= 0)
            {
                m_myMoney += InEx;

                // MoneyExp only grows with gains; spends never reduce it.
                DataManager.Instance.MoneyExp += InEx;
                DataManager.Instance.InvokeMoneyChange(__GetStrGold());
                __SaveMyMoney();
            }
            else
            {
                if (m_myMoney >= Mathf.Abs(InEx))
                {
                    m_myMoney += InEx;

                    DataManager.Instance.InvokeMoneyChange(__GetStrGold());
                    __SaveMyMoney();
                }
                else
                {
                    DataManager.Instance.InvokeMoneyChange(__GetStrGold());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rules as money, except that the event carries the raw count and gains add to
        /// Parameter1Exp.
        /// </summary>
        bool __IncomeExpensesParameter1(int InEx)
        {
            if (InEx >= 0)
            {
                m_myParameter1 += InEx;

                DataManager.Instance.Parameter1Exp += InEx;
                DataManager.Instance.InvokeParameter1Change(m_myParameter1);

                __SaveMyParameter1();
            }
            else
            {
                if (m_myParameter1 >= Mathf.Abs(InEx))
                {
                    m_myParameter1 += InEx;

                    DataManager.Instance.InvokeParameter1Change(m_myParameter1);

                    __SaveMyParameter1();
                }
                else
                {
                    DataManager.Instance.InvokeParameter1Change(m_myParameter1);

                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Mirrors the Parameter1 logic for the second counter, with its own key, event and total.
        /// </summary>
        bool __IncomeExpensesParameter2(int InEx)
        {
            if (InEx >= 0)
            {
                m_myParameter2 += InEx;

                DataManager.Instance.Parameter2Exp += InEx;
                DataManager.Instance.InvokeParameter2Change(m_myParameter2);

                __SaveMyParameter2();
            }
            else
            {
                if (m_myParameter2 >= Mathf.Abs(InEx))
                {
                    m_myParameter2 += InEx;

                    DataManager.Instance.InvokeParameter2Change(m_myParameter2);

                    __SaveMyParameter2();
                }
                else
                {
                    DataManager.Instance.InvokeParameter2Change(m_myParameter2);

                    return false;
                }
            }
            return true;
        }

        void __Init()
        {
            __ReadMyData();
        }

        /// <summary>
        /// The best score is saved at once, and unlike money it raises no event.
        /// </summary>
        void __SetBest(int source)
        {
            m_myBest = source;

            PlayerPrefs.SetInt("MyBest", m_myBest);
        }

        void __SaveMyMoney()
        {
            PlayerPrefs.SetInt("MyMoney", m_myMoney);
        }

        void __SaveMyParameter1()
        {
            PlayerPrefs.SetInt("MyParameter1", m_myParameter1);
        }

        void __SaveMyParameter2()
        {
            PlayerPrefs.SetInt("MyParameter2", m_myParameter2);
        }

        /// <summary>
        /// GetInt returns 0 for a missing key, so a first run starts with every value at zero.
        /// </summary>
        void __ReadMyData()
        {
            m_myMoney = PlayerPrefs.GetInt("MyMoney");
            m_myBest = PlayerPrefs.GetInt("MyBest");
            m_myParameter1 = PlayerPrefs.GetInt("MyParameter1");
            m_myParameter2 = PlayerPrefs.GetInt("MyParameter2");
        }

        /// <summary>
        /// 使用k、m统计根据数值统计字符串
        /// </summary>
        public string __CountStringGold(int _money)
        {
            // Works in float so the divisions keep their fractions. Values above 1000 and below
            // 500000 show as thousands truncated to one decimal: 12345 becomes 123, then 12.3K.
            // From 500000 up they show as millions: 2345678 becomes 23, then 2.3M, and 500000
            // itself gives 0.5M. Values of 1000 and below print as plain numbers.
            float money = _money;
            string tempStr = money.ToString();
            if (money > 1000 && money < 500000)
            {
                tempStr = ((int)(money / 100) * 0.1f).ToString("0.0") + "K";
            }
            else if (money >= 500000)
            {
                tempStr = ((int)(money / 100000) * 0.1f).ToString("0.0") + "M";
            }

            return tempStr;
        }
    }
}
