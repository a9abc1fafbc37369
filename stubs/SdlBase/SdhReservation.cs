// Stand-in for the Lordalia server's SdhReservation data class.
using System;
using System.Collections.Generic;

namespace SdlBase.LordaliaWCF
{
    public class SdhReservation
    {
        public int ReservationID { get; set; }
        public int ProductID { get; set; }
        public DateTime DateArrival { get; set; }
        public DateTime DateDeparture { get; set; }
        public bool KeyCardCreated { get; set; }
        public List<SdhContact> Contacts { get; set; }
    }
}
