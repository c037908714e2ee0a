// Stand-in for Prism.Unity: navigation targets registered in the Unity container.
using Unity;

namespace Prism.Unity
{
    public static class UnityExtensions
    {
        /// <summary>
        /// The view is registered under its type name, the name RequestNavigate is given.
        /// </summary>
        public static IUnityContainer RegisterTypeForNavigation<T>(this IUnityContainer container)
        {
            return container.RegisterType(typeof(object), typeof(T), typeof(T).Name);
        }
    }
}
