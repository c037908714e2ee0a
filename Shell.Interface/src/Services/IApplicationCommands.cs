/*
 * Contract exposing a shared composite save command that modules can register with.
 */
using Prism.Commands;

namespace Shell.Interface.Services
{
    public interface IApplicationCommands
    {
        CompositeCommand SaveCommand { get; }
    }
}
