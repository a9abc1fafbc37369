/*
 * Refuses HotelTronix check-ins by returning a fixed message, ignoring the reservation ID.
 */
namespace CutKeyCard
{
    public class HotelTronix
    {
        public static string CheckInGuest(int pResID)
        {
            return "HotelTronix key cards are not supported.";
        }
    }
}
