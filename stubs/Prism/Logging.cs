// Stand-in for Prism.Core (Prism.Logging): the logger the host hands to the module.
namespace Prism.Logging
{
    public enum Category
    {
        Debug
    }

    public enum Priority
    {
        None,
        Low
    }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}
