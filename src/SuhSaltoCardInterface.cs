/*
 * Refuses Salto check-ins by returning a fixed message, ignoring the reservation ID.
 */
namespace CutKeyCard
{
    public class SuhSaltoCardInterface
    {
        public static string CheckInGuest(int pResID)
        {
            return "Salto key cards are not supported.";
        }
    }
}
