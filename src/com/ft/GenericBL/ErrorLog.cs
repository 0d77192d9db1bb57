/*
 * Appends timestamped lines to App_Data/Log.txt under the application root.
 */
using System;
using System.IO;
using System.Web.Hosting;

namespace FT.GenericBL
{
    public class ErrorLog
    {
        /// <summary>
        /// Only serialises writers within this process.
        /// </summary>
        private static readonly object objLock = new object();

        public static void WriteLog(string strPage, string strStep, string strText)
        {
            lock (objLock)
            {
                // Fields are joined by single spaces, so fields that hold spaces can't be split
                // back apart.
                File.AppendAllText(HostingEnvironment.MapPath("~/App_Data/Log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strPage + " " + strStep + " " + strText + Environment.NewLine);
            }
        }
    }
}
