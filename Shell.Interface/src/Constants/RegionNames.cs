/*
 * Names of the shell's UI regions, used as string keys when placing views.
 */
namespace Shell.Interface.Constants
{
    public static class RegionNames
    {
        public static readonly string Toolbar = "Toolbar";
        public static readonly string Navigation = "Navigation";
        public static readonly string Content = "Content";
        public static readonly string StatusBar = "StatusBar";
    }
}
