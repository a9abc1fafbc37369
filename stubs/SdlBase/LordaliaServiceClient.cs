// Stand-in for the client of the Lordalia server: it reads and writes a SQLite database.
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace SdlBase.LordaliaWCF
{
    public class LordaliaServiceClient
    {
        private SqliteConnection mConnection;

        public LordaliaServiceClient(string pFileName)
        {
            mConnection = new SqliteConnection("Data Source=" + pFileName + ";FailIfMissing=True");
            mConnection.Open();
        }

        internal DataTable GetDataTable(string pQuery)
        {
            DataTable get_Result = new DataTable();
            using (SqliteDataAdapter get_Adapter = new SqliteDataAdapter(pQuery, mConnection)) get_Adapter.Fill(get_Result);
            return get_Result;
        }

        public SdhReservation LoadReservation1(int pReservationID)
        {
            DataTable get_Table = GetDataTable("SELECT * FROM SdReservations WHERE ReservationID = " + pReservationID);
            if (get_Table.Rows.Count == 0) return null;

            DataRow get_Row = get_Table.Rows[0];
            SdhReservation get_Result = new SdhReservation
            {
                ReservationID = Convert.ToInt32(get_Row["ReservationID"]),
                ProductID = Convert.ToInt32(get_Row["ProductID"]),
                DateArrival = Convert.ToDateTime(get_Row["DateArrival"]),
                DateDeparture = Convert.ToDateTime(get_Row["DateDeparture"]),
                KeyCardCreated = Convert.ToBoolean(get_Row["KeyCardCreated"]),
                Contacts = new List<SdhContact>()
            };
            foreach (DataRow get_Contact in GetDataTable("SELECT * FROM SdContacts WHERE ReservationID = " + pReservationID + " ORDER BY ContactID").Rows)
            {
                get_Result.Contacts.Add(new SdhContact { ContactID = Convert.ToInt32(get_Contact["ContactID"]), Firstname = get_Contact["Firstname"].ToString(), Lastname = get_Contact["Lastname"].ToString() });
            }
            return get_Result;
        }

        public void SetDataSet1(string pQuery)
        {
            using (SqliteCommand get_Command = new SqliteCommand(pQuery, mConnection)) get_Command.ExecuteNonQuery();
        }
    }
}
