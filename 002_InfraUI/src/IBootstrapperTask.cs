namespace Infra.UI
{
    /// <summary>
    /// Interface to define BootStrapper tasks
    /// </summary>
    public interface IBootstrapperTask
    {
        /// <summary>
        /// When implemented in a derived class, executes the Bootstrapper task.
        /// </summary>
        void Execute();
    }
}
