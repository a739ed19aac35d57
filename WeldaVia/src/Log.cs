/*
 * Writes one row to the Log table on each call, recording an error level, the text, the date and
 * the source file and line taken from the caller's StackFrame. A failed save is written to the
 * console and not rethrown, so logging never raises an exception back to the caller.
 */
using System;
using System.Web;
using System.Diagnostics;

namespace WeldaVia
{
    public class Log
    {
        /*
         *  Error levels
         *  0 - Verbose
         *  1 - Information
         *  2 - Warning
         *  3 - Error
         */
        public const int ErrorLevel_Verbose = 0;
        public const int ErrorLevel_Info = 1;
        public const int ErrorLevel_Warning = 2;
        public const int ErrorLevel_Error = 3;

        public static void addLog(String Exception, String Text, int ErrorLevel, DateTime Date, StackFrame stackFrame, Database db)
        {
            // Delegates to the full overload with a packet size of 0.
            addLog(Exception, Text, ErrorLevel, Date, stackFrame, 0, db);
        }

        public static void addLog(String Exception, String Text, int ErrorLevel, DateTime Date, StackFrame stackFrame, long packetSize, Database db)
        {
            Database.Log log = new Database.Log();

            String Source = stackFrame.GetFileName() + ":" + stackFrame.GetFileLineNumber();

            log.LogException = Exception;
            log.LogText = Text;
            log.LogErrorLevel = ErrorLevel;
            log.LogDate = Date;
            log.LogSource = Source;
            log.LogPacketSize = packetSize;

            // The table handle is refreshed on the shared Database object before the insert is
            // queued.
            db.tLog = db.db.GetTable<Database.Log>();
            db.tLog.InsertOnSubmit(log);

            try
            {
                // SubmitChanges writes every pending change in the shared context, so any other
                // queued inserts or updates are saved here too.
                db.db.SubmitChanges();
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.ToString());
            }
            finally
            {
            }
        }
    }
}
