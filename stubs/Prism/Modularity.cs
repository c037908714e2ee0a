// Stand-in for Prism.Core (Prism.Modularity): the module contract the host calls.
namespace Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}
