/*
 * Holds one public, mutable static value, TIMEOUT, set to 100000.
 */
namespace api
{
    public static class Constants
    {
        public static int TIMEOUT = 100000;
    }
}
