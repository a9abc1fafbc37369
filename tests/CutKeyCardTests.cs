/*
 * Runs the built CutKeyCard.exe under mono as a child process against a fresh SQLite database,
 * then checks its console log and the KeyCardCreated column. Each test's temp folder is the
 * working directory of every child process. It holds the database file db that LORDALIA_DB names,
 * and it is MONO_REGISTRY_PATH, so registry values can be planted as files. createDatabase must
 * run before cutKey or sql, and Dispose removes the folder afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CutKeyCard.Tests
{
    public class CutKeyCardTests : IDisposable
    {
        /// <summary>
        /// Four levels above the test output folder, which is the folder that holds src and stubs.
        /// </summary>
        private static readonly string mRoot = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own GUID-named folder.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        // A fresh database from Lordalia.sql: venue 1, a user, room 12, a guest on 1001 for 2 nights and on 1002 for 40.
        private void createDatabase(int pProvider)
        {
            // Mono's file-based registry keeps HKEY_LOCAL_MACHINE in this subfolder of
            // MONO_REGISTRY_PATH.
            Directory.CreateDirectory(Path.Combine(mFolder, "LocalMachine"));
            // The working folder is mFolder, so sqlite3 creates the file db there and loads the
            // schema into it.
            run("sqlite3", "db \".read '" + mRoot + "/stubs/SdlBase/Lordalia.sql'\"");
            sql("INSERT INTO SdVenues VALUES (1, '14:00', '10:00'); INSERT INTO SdUsers VALUES (1, 'Smith'); INSERT INTO SdProducts VALUES (12, 'Room 12');"
                + " INSERT INTO SdInterfaces (KeyCardProvider) VALUES (" + pProvider + ");"
                + " INSERT INTO SdReservations (ReservationID, ProductID, DateArrival, DateDeparture) VALUES (1001, 12, '2026-12-11', '2026-12-13'), (1002, 12, '2026-12-11', '2027-01-20');"
                + " INSERT INTO SdContacts VALUES (1, 1001, 'Anna', 'Berg'), (2, 1002, 'Ben', 'Holt');");
        }

        private string sql(string pQuery)
        {
            // The query sits inside double quotes, so it must not contain any. Trim drops the
            // trailing newline, so a single value compares as "0".
            return run("sqlite3", "db \"" + pQuery + "\"").Trim();
        }

        private string cutKey(string pReservationIDs)
        {
            return run("mono", "\"" + mRoot + "/src/bin/Debug/net48/CutKeyCard.exe\" " + pReservationIDs);
        }

        private string run(string pFile, string pArguments)
        {
            // Only stdout is captured, so anything the program writes to stderr is missing from
            // the returned log.
            ProcessStartInfo get_Start = new ProcessStartInfo(pFile, pArguments) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = mFolder };
            get_Start.EnvironmentVariables["LORDALIA_DB"] = Path.Combine(mFolder, "db");
            get_Start.EnvironmentVariables["MONO_REGISTRY_PATH"] = mFolder;
            using (Process get_Process = Process.Start(get_Start))
            {
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // pipe.
                string get_Result = get_Process.StandardOutput.ReadToEnd();
                get_Process.WaitForExit();
                return get_Result;
            }
        }

        public void Dispose()
        {
            Directory.Delete(mFolder, true);
        }

        [Fact]
        public void StartWithoutProviderConnectsAndCutsNothing()
        {
            createDatabase(0);
            string get_Log = cutKey("1001");
            Assert.Contains("KeyCutting: Establishing Server Connection.", get_Log);
            Assert.Contains("KeyCutting: Loading Cache.", get_Log);
            Assert.Equal("0", sql("SELECT KeyCardCreated FROM SdReservations WHERE ReservationID = 1001"));
        }

        [Fact]
        public void AdelCutsOnceAndRefusesLongStaysAndRecuts()
        {
            createDatabase(3);
            string get_Key = Path.Combine(mFolder, "LocalMachine/software/lordalia/lo1");
            Directory.CreateDirectory(get_Key);
            File.WriteAllText(Path.Combine(get_Key, "values.xml"), "<values><value name=\"VingCardID\" type=\"int\">9</value></values>");

            // Expect nine lines. The first 1001 gives the encoder line at index 3. 1002 logs a
            // start and a completion but no encoder line and stays uncut. The repeated 1001 is
            // refused at index 8.
            string[] get_Log = cutKey("1001 1002 1001").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // The time field is arrival 2026-12-11 with venue TimeArrive 14:00, then departure
            // 2026-12-13 with TimeDepart 10:00, each as yyyyMMddHHmm.
            Assert.Equal("Adel encoder: room Room 12, gate 010203, time 202612111400202612131000, guest Anna Berg, id 1", get_Log[3]);
            Assert.Equal("KeyCutting: Cutting card completed.", get_Log[4]);
            Assert.Equal("KeyCutting: Cutting card for Folio 1002.", get_Log[5]);
            Assert.Equal("KeyCutting: Cutting card completed.", get_Log[6]);
            Assert.Equal("KeyCutting: Re-cut of key cards not permitted.", get_Log[8]);
            Assert.Equal(9, get_Log.Length);
            // group_concat follows row order, so this is 1001's flag, then 1002's.
            Assert.Equal("1|0", sql("SELECT group_concat(KeyCardCreated, '|') FROM SdReservations"));
        }

        [Fact]
        public void AdelWithoutLockSoftwareInRegistryFails()
        {
            createDatabase(3);
            // No registry file is written here, so the program reports the lock software as
            // unsupported and cuts nothing.
            Assert.Contains("KeyCutting: This version of the lock software is not supported !", cutKey("1001"));
            Assert.Equal("0", sql("SELECT KeyCardCreated FROM SdReservations WHERE ReservationID = 1001"));
        }
    }
}
