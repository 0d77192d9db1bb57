/*
 * Passes log entries to ErrorLog, sending module and method as "module.method".
 */
namespace FT
{
    public class LogWriter
    {
        public static void WriteLog(string strPage, string strMethod, string strText, string strModule)
        {
            GenericBL.ErrorLog.WriteLog(strPage, strModule + "." + strMethod, strText);
        }
    }
}
