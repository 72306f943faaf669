namespace EvdaRel.Common.Log.Entity
{
    /// <summary>
    /// A interface of log class.
    /// </summary>
    public interface ILogger
    {
        #region Public Methods

        /// <summary>
        /// Write a error log.
        /// </summary>
        /// <param name="str"></param>
        void Write(string str);

        #endregion
    }
}
