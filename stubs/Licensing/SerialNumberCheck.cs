// Stand-in for the maker's serial-number check, which cannot be had here: it refuses every number.
namespace Licensing
{
    public static class SerialNumberCheck
    {
        public static bool IsValid(string serialNumber)
        {
            return false;
        }
    }
}
