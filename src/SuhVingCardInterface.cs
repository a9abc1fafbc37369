/*
 * KeyCardActive is true when the cached KeyCardProvider setting is above zero. CheckInGuest only
 * returns a fixed refusal.
 */
using SdlBase;

namespace CutKeyCard
{
    public class SuhVingCardInterface
    {
        public static bool KeyCardActive()
        {
            return SdlCache.Interfaces.KeyCardProvider > 0;
        }

        public static string CheckInGuest(int pResID)
        {
            return "VingCard key cards are not supported.";
        }
    }
}
