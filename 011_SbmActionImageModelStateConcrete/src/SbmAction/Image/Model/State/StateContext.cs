namespace SbmAction.Image.Model.State
{
    /// <summary>
    /// 状態遷移の管理: 現在の状態を実行し、状態が返すfalseで終了する
    /// </summary>
    public class StateContext
    {
        public StateContext(IApplicationState state)
        {
            Current = state;
        }

        public IApplicationState Current { get; private set; }

        public void SetState(IApplicationState state)
        {
            Current = state;
        }

        public void Run()
        {
            while (Current.Execute(this))
            {
            }
        }
    }
}
