/*
 * Cuts a new guest key card for one reservation through a native encoder library and records that
 * a card exists. CheckInGuest checks the reservation and cached venue times, opens a session with
 * Init using cached settings and a registry value, writes the card with NewKey, flags the
 * reservation on success and then calls endsession. Helpers turn configuration strings into the
 * integer codes Init takes and turn library error codes into text. An empty return means success
 * or a skipped request; non-empty text is a message for the caller to log.
 */
using System;

using System.Runtime.InteropServices;
using SdlBase;
using SdlBase.LordaliaWCF;
using Microsoft.Win32;
using System.Threading;
using SdlBase.LordaliaWCF.Enums;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Linq;

namespace CutKeyCard
{
    public class SuhAdelCardInterface
    {
        #region Dll 

               				
        /// <summary>
        /// Member names are matched against the KeyCardUserType setting by getPublisherID; the
        /// values are passed to Init.
        /// </summary>
        public enum Publisher
        {			
            manualdistributionMachine = 0,        
            AutomaticPublishingmachine = 1,
            msr206 = 2
        }
        public enum Software
        {
            Lock3200 = 1,
            lock3200k = 2,
            lock4200 = 3,
            lock4200d = 4,
            lock5200 = 5,
            Lock6200 = 6,
            lock7200 = 7,
            lock7200d = 8,
            lock9200 = 9,
            lock9200t = 10
        }
        /// <summary>
        /// Matched against the KeyCardUserGroup setting by getTMPublisherID, so only these two
        /// names give a non-zero code.
        /// </summary>
        public enum TMPublisher 
        {
            ds9097e = 1,
            ds9097u = 5
        }
        /// <summary>
        /// CheckInGuest calls Init first, calls NewKey only when Init returns zero, and then calls
        /// endsession.
        /// </summary>
        [DllImport(@"AdelDll\MainDll.dll")]
        private static extern int Init(Int32 software, char[] server, char[] username, Int32 port, Int32 encoders, Int32  tmencoder);

        [DllImport(@"AdelDll\MainDll.dll")]
        private static extern int endsession();

        [DllImport(@"AdelDll\MainDll.dll")]
        private static extern int NewKey(char[] room, char[] gate, char[] stime, char[] guestname, char[] guestid, int overflag, out long cardno, char[] Track1, char[] Track2, int breakfast);

        [DllImport(@"AdelDll\MainDll.dll")]
        private static extern int Dupkey(char[] room, char[] gate, char[] stime, char[] guestname, char[] guestid, int overflag, out long cardno, char[] Track1, char[] Track2);
        
        #endregion

        public SuhAdelCardInterface()
        {
        }

        public static string CheckInGuest(int pResID)
        {
            string get_Result = "";

            try
            {
                // Early returns give an empty string, which the caller logs as completion.
                if (pResID <= 0) return get_Result;
                if (SuhVingCardInterface.KeyCardActive() == false) return get_Result;

                SdhReservation reservation = SdlDB.DBServer.LoadReservation1(pResID);
                // The stay must be 1 to 31 days: departure two days after arrival gives 2 and
                // passes, a same-day stay gives 0 and returns. At least one contact is needed
                // because the first contact's name and ID go on the card.
                if (reservation == null || reservation.ReservationID <= 0 || reservation.Contacts == null || reservation.Contacts.Count <= 0 || (reservation.DateDeparture - reservation.DateArrival).Days <= 0 || (reservation.DateDeparture - reservation.DateArrival).Days > 31 || SdlCache.ActiveVenueTimeArrive == null || SdlCache.ActiveVenueTimeDepart == null) return get_Result;

                // Unlike the early returns, this returns text, so the caller logs the refusal.
                if (SdlCache.Interfaces.AllowDuplicateKeyCards == false && reservation.KeyCardCreated == true) return "Re-cut of key cards not permitted.";

                Int64 newKeyCardID = 0;
                // The software code comes from the registry, the username is the active user's
                // last name, and the two encoder codes come from configuration strings; zero means
                // success.
                int errorCode = Init(getVingCardID(), SdlCache.Interfaces.KeyCardHostName.ToCharArray(), SdlCache.ActiveUser.Lastname.ToCharArray(), SdlCache.Interfaces.KeyCardPortNumber, getPublisherID(SdlCache.Interfaces.KeyCardUserType), getTMPublisherID(SdlCache.Interfaces.KeyCardUserGroup));

                if (errorCode == 0)
                {
                    // Arrival date, arrival time, departure date and departure time are joined
                    // with no separators; a venue arrival time of "14:00" contributes "1400".
                    char[] stime = (reservation.DateArrival.ToString("yyyyMMdd") + SdlCache.ActiveVenueTimeArrive.Replace(":", "") + reservation.DateDeparture.ToString("yyyyMMdd") + SdlCache.ActiveVenueTimeDepart.Replace(":", "")).ToCharArray();
                    // The room sent to the lock system is the name of the reservation's product.
                    char[] room = SdlCache.GetProductName(reservation.ProductID).ToCharArray();
                    // Every card gets this same gate value.
                    char[] gate = "010203".ToCharArray();

                    char[] guestname = (reservation.Contacts[0].Firstname + " " + reservation.Contacts[0].Lastname).ToCharArray();
                    char[] guestid = reservation.Contacts[0].ContactID.ToString().ToCharArray();
                    char[] Track1 = "".ToCharArray();
                    char[] Track2 = "".ToCharArray();

                    // overflag is always 1 and breakfast always 0 here.
                    errorCode = NewKey(room, gate, stime, guestname, guestid, 1, out newKeyCardID, Track1, Track2, 0);

                    // On failure the reason text is followed by " !"; an error code with no known
                    // reason gives just " !".
                    if (errorCode == 0)
                    {
                        // Only a successful NewKey sets KeyCardCreated, which is the flag the
                        // duplicate check reads on later calls.
                        string qry = "UPDATE SdReservations SET KeyCardCreated=" + SdlDB.SQLBoolean(true) + " WHERE ReservationID = " + reservation.ReservationID;
                        SdlDB.DBServer.SetDataSet1(qry);
                    }
                    else get_Result = getFailReason(errorCode) + " !";
                }
                else get_Result = getFailReason(errorCode) + " !";

                // Reached after both a failed Init and a finished NewKey.
                endsession();

            }
            catch (Exception get_Error) { SdlDB.WriteLog(get_Error, SdlDB.LogType.Error); }
            // Exceptions are logged as errors, so the caller receives whatever text was set before
            // the failure, usually empty.
            return get_Result;

        }
        /// <summary>
        /// An exact, case-sensitive match against the enum names: "ds9097u" gives 5, and any other
        /// text gives 0.
        /// </summary>
        private static Int32 getTMPublisherID(string pKeyCardUserGroup)
        {
            if (pKeyCardUserGroup == TMPublisher.ds9097e.ToString()) return (Int32)TMPublisher.ds9097e;
            if (pKeyCardUserGroup == TMPublisher.ds9097u.ToString()) return (Int32)TMPublisher.ds9097u;
            return 0;
        }

        /// <summary>
        /// "msr206" gives 2, while "manualdistributionMachine" and any unmatched text both give 0.
        /// </summary>
        private static Int32 getPublisherID(string pKeyCardUserType)
        {
            if (pKeyCardUserType == Publisher.AutomaticPublishingmachine.ToString()) return (Int32)Publisher.AutomaticPublishingmachine;
            if (pKeyCardUserType == Publisher.manualdistributionMachine.ToString()) return (Int32)Publisher.manualdistributionMachine;
            if (pKeyCardUserType == Publisher.msr206.ToString()) return (Int32)Publisher.msr206;
            return 0;
        }

        /// <summary>
        /// Codes 1 to 32 map to text and any other code gives an empty string; the leading zeros in
        /// the labels are ordinary decimal.
        /// </summary>
        private static string getFailReason(Int32 pData)
        {
            string get_Result = "";
            switch (pData)
            {
                case 01: get_Result = "read-write error/Data Errors"; break;
                case 02: get_Result = "Card is corrupted"; break;
                case 03: get_Result = "No card"; break;
                case 04: get_Result = "Serial Port Error"; break;
                case 05: get_Result = "Card is replaced"; break;
                case 06: get_Result = "not new card"; break;
                case 07: get_Result = "Card is new card"; break;
                case 08: get_Result = "non-this system card"; break;
                case 09: get_Result = "not guest card"; break;
                case 10: get_Result = "not a membership card"; break;
                case 11: get_Result = "Password Error"; break;
                case 12: get_Result = "no opening records"; break;
                case 13: get_Result = "Incorrect card type"; break;
                case 14: get_Result = "ParametersNumber of Errors"; break;
                case 15: get_Result = "User Cancel action (press <ESC> key)"; break;
                case 16: get_Result = "Wait Timeout"; break;
                case 17: get_Result = "Card Error"; break;
                case 18: get_Result = "card is a blank card or card error"; break;
                case 19: get_Result = "reserved (forward compatible)"; break;
                case 20: get_Result = "Not calling init function"; break;
                case 21: get_Result = "This version of the lock software is not supported"; break;
                case 22: get_Result = "Connection (lock system database) error"; break;
                case 23: get_Result = "door lock system parameter does not exist"; break;
                case 24: get_Result = "Initialization Failure"; break;
                case 25: get_Result = "guests live/designate guest does not exist"; break;
                case 26: get_Result = "Guest room full"; break;
                case 27: get_Result = "no record of this card"; break;
                case 28: get_Result = "No call to Setport function"; break;
                case 29: get_Result = "Invalid room number"; break;
                case 30: get_Result = "Wrong time range"; break;
                case 31: get_Result = "card number already exists, cannot be registered (LOCK9200)"; break;
                case 32: get_Result = "Call 33 not supported-Invalid authorization code, error or expiration of authorization code"; break;
            }
            return get_Result;
        }

        /// <summary>
        /// Reads VingCardID from a LocalMachine subkey whose name ends in the active venue ID,
        /// opened writable and created if it is missing. A missing value or one that does not parse
        /// as an integer gives 0.
        /// </summary>
        private static Int32 getVingCardID()
        {
            Int32 get_Result = 0;
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lordalia\LO" + SdlCache.ActiveVenueID, true);
            if (key == null) key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Lordalia\LO" + SdlCache.ActiveVenueID);

            if (key != null)
            {
                object get_Value = key.GetValue(@"VingCardID");
                if (get_Value != null) Int32.TryParse(get_Value.ToString(), out get_Result);
            }
            return get_Result;
        }
    }
}
