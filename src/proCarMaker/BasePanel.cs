/*
 * Gives UI panels a shared lifecycle. A subclass sets its asset path with ABpath. Create then
 * builds the GameObject through UIManager, but only when none exists, and runs the init, show and
 * event hooks in that order. DestroyMyself runs _OnDestroy, destroys the object and clears the
 * reference, so the next Create builds a fresh one. The public methods only forward to the
 * underscore hooks that subclasses override.
 */
using UnityEngine;
using tabtoy;
using UnityEngine.EventSystems;

namespace proCarMaker
{
    public class BasePanel : IBasePanel
    {
        public GameObject m_myGo;
        public Transform m_myTran;

        protected MainMono Com;

        protected string m_path;

        protected panelLevel m_level;


        public void ABpath(string str)
        {
            m_path = str;
        }

        public void SetLevel(panelLevel _level)
        {
            m_level = _level;
        }

        public void Create(panelLevel _level)
        {
            __CreateMyself(m_path, _level);
        }

        public void RemoveAtAll()
        {
            _RemoveAtAll();
        }

        public void DestroyMyself()
        {
            _DestroyMyself();
        }

        public void SetCom(MainMono com)
        {
            this.Com = com;
        }

        public void OnShow()
        {
            _OnShow();
        }

        protected virtual void __CreateMyself(string str, panelLevel level)
        {
            // created is read before the object is built. _OnInit and _OnShow therefore run on
            // every Create, but _AddEvent runs only when a new object was made, so listeners are
            // not added twice to a reused panel.
            bool created = m_myGo == null;
            if (created)
            {
                m_myGo = UIManager.Instance.CreatePanel(str, level);
                m_myTran = m_myGo.transform;
            }
            _OnInit();
            _OnShow();
            if (created)
            {
                _AddEvent();
            }
        }

        protected virtual void _OnInit()
        {

        }

        protected virtual void _OnShow()
        {

        }

        protected virtual void _RemoveAtAll()
        {

        }

        protected virtual void _AddEvent()
        {
        }

        protected virtual void _OnDestroy()
        {

        }

        protected virtual void _DestroyMyself()
        {
            _OnDestroy();
            GameObject.Destroy(m_myGo);
            m_myGo = null;
        }
    }
}
