// Stand-in for SdlBase's settings cache: loads the interface settings, the first venue and the first user.
using System;
using System.Data;
using SdlBase.LordaliaWCF;

namespace SdlBase
{
    public class SdlCache
    {
        public static SdhInterfaces Interfaces;
        public static int ActiveVenueID;
        public static string ActiveVenueTimeArrive;
        public static string ActiveVenueTimeDepart;
        public static SdhUser ActiveUser;

        public SdlCache(bool pFull)
        {
            DataRow get_Row = SdlDB.DBServer.GetDataTable("SELECT * FROM SdInterfaces").Rows[0];
            Interfaces = new SdhInterfaces
            {
                KeyCardProvider = Convert.ToInt32(get_Row["KeyCardProvider"]),
                AllowDuplicateKeyCards = Convert.ToBoolean(get_Row["AllowDuplicateKeyCards"]),
                KeyCardHostName = get_Row["KeyCardHostName"].ToString(),
                KeyCardPortNumber = Convert.ToInt32(get_Row["KeyCardPortNumber"]),
                KeyCardUserType = get_Row["KeyCardUserType"].ToString(),
                KeyCardUserGroup = get_Row["KeyCardUserGroup"].ToString()
            };

            get_Row = SdlDB.DBServer.GetDataTable("SELECT * FROM SdVenues ORDER BY VenueID LIMIT 1").Rows[0];
            ActiveVenueID = Convert.ToInt32(get_Row["VenueID"]);
            ActiveVenueTimeArrive = get_Row["TimeArrive"].ToString();
            ActiveVenueTimeDepart = get_Row["TimeDepart"].ToString();

            get_Row = SdlDB.DBServer.GetDataTable("SELECT * FROM SdUsers ORDER BY UserID LIMIT 1").Rows[0];
            ActiveUser = new SdhUser { Lastname = get_Row["Lastname"].ToString() };
        }

        public static string GetProductName(int pProductID)
        {
            DataTable get_Table = SdlDB.DBServer.GetDataTable("SELECT ProductName FROM SdProducts WHERE ProductID = " + pProductID);
            return get_Table.Rows.Count > 0 ? get_Table.Rows[0]["ProductName"].ToString() : "";
        }
    }
}
