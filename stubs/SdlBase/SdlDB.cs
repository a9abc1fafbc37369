// Stand-in for SdlBase's SdlDB: connects to the Lordalia server, here a SQLite file, and writes the log to the console.
using System;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Enums;

namespace SdlBase
{
    public class SdlDB
    {
        public enum LogType { KeyCutting, Error }

        public static LordaliaServiceClient DBServer;
        public static bool Active;

        public SdlDB(ShAppTypes pAppType)
        {
            DBServer = new LordaliaServiceClient(Environment.GetEnvironmentVariable("LORDALIA_DB") ?? "Lordalia.db");
        }

        public static string SQLBoolean(bool pValue)
        {
            return pValue ? "1" : "0";
        }

        public static void WriteLog(string pText, LogType pLogType)
        {
            Console.WriteLine(pLogType + ": " + pText);
        }

        public static void WriteLog(Exception pError, LogType pLogType)
        {
            WriteLog(pError.Message, pLogType);
        }
    }
}
