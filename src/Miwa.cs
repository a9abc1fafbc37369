/*
 * Refuses Miwa check-ins by returning a fixed message, ignoring the reservation ID.
 */
namespace CutKeyCard
{
    public class Miwa
    {
        public static string CheckInGuest(int pResID)
        {
            return "Miwa key cards are not supported.";
        }
    }
}
