namespace SbmAction.Image.Model.State
{
    /// <summary>
    /// アプリケーションの状態
    /// </summary>
    public interface IApplicationState
    {
        /// <summary>
        /// Runs this state; the state sets the next one on the context. False ends the program.
        /// </summary>
        bool Execute(StateContext context);
    }
}
