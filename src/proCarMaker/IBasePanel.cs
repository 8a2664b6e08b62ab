/*
 * The contract a panel type implements so UIManager can tie it to MainMono, build it at a layer
 * and remove it.
 */
namespace proCarMaker
{
    /// <summary>
    /// UIManager 通过此接口创建与销毁面板
    /// </summary>
    public interface IBasePanel
    {
        void SetCom(MainMono com);
        void Create(panelLevel _level);
        void RemoveAtAll();
        void DestroyMyself();
    }
}
