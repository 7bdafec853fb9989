namespace TTManager
{
    /// <summary>
    /// Empty is value zero, so an unset connectState reads as Empty.
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// 初始状态
        /// </summary>
        Empty,
        /// <summary>
        /// 挂起
        /// </summary>
        Suspend,
        /// <summary>
        /// 运行状态
        /// </summary>
        Running
    }
}
