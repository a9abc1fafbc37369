/*
 * Cuts a key card for one reservation by handing it to the provider interface chosen in the cached
 * configuration, logging each stage as key-cutting. CutKey first makes sure a database connection
 * and cache exist through createServer, then stops if key cards are inactive, calls the matching
 * CheckInGuest and logs either completion or the text it returned. Exceptions are logged, never
 * rethrown.
 */
using System;

using SdlBase;
using System.ServiceProcess;

using SdlBase.LordaliaWCF.Enums;

namespace CutKeyCard
{
    static class CutKeyCard
    {
        public static void CutKey(int pReservationID)
        {
            try
            {
                createServer();

                // This shared active check gates every provider, not only the one whose class
                // defines it.
                if (SuhVingCardInterface.KeyCardActive() == false) return;

                SdlDB.WriteLog("Cutting card for Folio " + pReservationID + ".", SdlDB.LogType.KeyCutting);
                string result = "";

                // A provider value outside 1 to 5 matches no case, leaves result empty and so logs
                // completion.
                switch (SdlCache.Interfaces.KeyCardProvider)
	            {
		            case 1:
                        result = SuhSaltoCardInterface.CheckInGuest(pReservationID);
                        break;
                    case 2:
                        result = SuhVingCardInterface.CheckInGuest(pReservationID);
                        break;
                    case 3:
                        result = SuhAdelCardInterface.CheckInGuest(pReservationID); 
                        break;
                    case 4:
                        result = Miwa.CheckInGuest(pReservationID);
                        break;
                    case 5:
                        result = HotelTronix.CheckInGuest(pReservationID);
                        break;
                }

                // An empty result means success or a skipped request; any text is a message from
                // the provider.
                if (string.IsNullOrEmpty(result)) SdlDB.WriteLog("Cutting card completed.", SdlDB.LogType.KeyCutting);
                else SdlDB.WriteLog(result, SdlDB.LogType.KeyCutting);
            }
            catch (Exception get_err) { SdlDB.WriteLog(get_err, SdlDB.LogType.KeyCutting); }
        }

        private static void createServer()
        {
            try
            {
                // The connection and cache are built only while DBServer is still null, so later
                // calls in the same process reuse them; the cache is created after SdlDB is
                // constructed and flagged active.
                if (SdlDB.DBServer == null)
                {
                    SdlDB.WriteLog("Establishing Server Connection.", SdlDB.LogType.KeyCutting);
                    new SdlDB(ShAppTypes.CutKeyCard);
                    SdlDB.Active = true;
                    SdlDB.WriteLog("Loading Cache.", SdlDB.LogType.KeyCutting);
                    new SdlCache(false);
                }
            }
            catch (Exception get_err) { SdlDB.WriteLog(get_err, SdlDB.LogType.KeyCutting); }
        }
    }
}
