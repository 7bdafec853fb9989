namespace TTManager
{
    /// <summary>
    /// TTaskBus finds handler classes in the entry assembly by this marker.
    /// </summary>
    public interface ITaskHandler
    {
    }

    /// <summary>
    /// The bus finds these methods by name and builds a new handler per call through a
    /// parameterless constructor.
    /// </summary>
    public interface ITaskHandler<TTTask> : ITaskHandler where TTTask : ITTask
    {
        void ChangeConnectState(TTTask taskData, TaskState connectState);

        void TaskReceiveMessage(TTTask taskData, string json);
    }
}
