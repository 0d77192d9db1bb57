/*
 * Handles a first-load request whose settings arrive in the query string, either plain,
 * Base64-encoded (type 1) or TDES-encrypted with the configured key (type 2). The settings supply
 * a database server, name and credentials, plus liquidity configuration values. With oprflag "4"
 * it loads the configuration rows, copies them into a table with a fixed column order, and writes
 * them to the response as HTML-encoded delimited text. Any other oprflag sends the values to the
 * add/update stored procedure and writes nothing. Every exception is logged and swallowed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Data.Common;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using FT.GenericBL;
using FT.TradingBL;
using System.Text.RegularExpressions;

public partial class FrontEnd_LiquidityMasterViewStoreInDB : FT.BasePageUI
{
    private int nLoginStatusCode = -1;
    private string DBIP = "";
    private string DBName = "";
    private string DBUID = "";
    private string DBPWD = "";
    /// <summary>
    /// Numeric settings keep "1" when their key is absent, but become "0" when the key is present
    /// and blank.
    /// </summary>
    private string mktseg = "1";
    private string scripcode = "1";
    private string totalrange = "1";
    private string liquidrange = "1";
    private string liquidper = "1";
    private string dayminmax = "1";
    private string oprflag = "1";
    /// <summary>
    /// Default output separators; a request can replace them with colsep and rowsep.
    /// </summary>
    private string colsep = "~";
    private string rowsep = "|";
    private string strRes = string.Empty;
    private DataTable dtNew = new DataTable();
    /// <summary>
    /// Fixed column list: its order sets the column order of dtNew and of the output text. Each
    /// name must also match a column returned by the load procedure.
    /// </summary>
    private string colSeq = "nMarketSegmentId|nToken|nTotalRange|nLiquidRange|nLiquidRangePer|nMin_MaXPer|nOprationFlag";
    private NameValueCollection nvQS = new NameValueCollection();
    private static string strProduct = string.Empty;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The work runs only on the first request, never on a postback.
        if (!Page.IsPostBack)
        {
            LiquidityMasterViewStoreInDB();
        }
    }

    /// <summary>
    /// Returns true on every path, so callers cannot use the result to detect failure. Output
    /// appears only when oprflag is "4" and rows are found.
    /// </summary>
    public bool LiquidityMasterViewStoreInDB()
    {
        // Nothing is done when a "param" key is present.
        if (Request.QueryString["param"] == null)
        {
            try
            {

                string paramType = Request.QueryString["type"];
                // Only type "1" or "2" together with an enct value switches to decoding; every
                // other case reads the raw query string directly.
                if ((paramType == "1") || (paramType == "2"))
                {
                    if (Request.QueryString["enct"] != null)
                    {
                        string enct = Request.QueryString["enct"];

                        if (paramType == "1")
                        {
                            string nvQString = string.Empty;
                            byte[] data = null;

                            // Invalid Base64 leaves data null and nvQString empty. nvQS is then
                            // empty and every field keeps its default.
                            try
                            {
                                data = Convert.FromBase64String(enct);
                            }
                            catch
                            {
                            }

                            if (data != null)
                            {
                                nvQString = System.Text.Encoding.ASCII.GetString(data);
                            }

                            ErrorLog.WriteLog("LiquidityMasterViewStoreInDB.aspx", "3.LiquidityMasterViewStoreInDBParameter", MaskPassword(nvQString));

                            nvQS = HttpUtility.ParseQueryString(nvQString);
                        }
                        else if (paramType == "2")
                        {
                            // The same enct value is decrypted a second time just to produce the
                            // masked log text.
                            nvQS = HttpUtility.ParseQueryString(CommonMethods.DecryptTDES(enct, ConfigManager.WAVE_API_KEY));

                            ErrorLog.WriteLog("LiquidityMasterViewStoreInDB.aspx", "2.LiquidityMasterViewStoreInDBParameter", MaskPassword(CommonMethods.DecryptTDES(enct, ConfigManager.WAVE_API_KEY)));
                        }
                    }
                    else
                    {
                        nvQS = Request.QueryString;
                        ErrorLog.WriteLog("LiquidityMasterViewStoreInDB.aspx", "1." + "Backworrd Compatible", MaskPassword(string.Join("|", nvQS)));
                    }
                }
                else
                {
                    nvQS = Request.QueryString;
                    ErrorLog.WriteLog("LiquidityMasterViewStoreInDB.aspx", "1." + "Backworrd Compatible", MaskPassword(string.Join("|", nvQS)));
                }

                if (nvQS["DBIP"] != null){
                    DBIP = nvQS["DBIP"].Trim();
                }
                if (nvQS["DBName"] != null){
                    DBName = nvQS["DBName"].Trim();
                }
                if (nvQS["DBUID"] != null){
                    DBUID = nvQS["DBUID"].Trim();
                }
                if (nvQS["DBPWD"] != null){
                    DBPWD = nvQS["DBPWD"].Trim();
                }
                if (nvQS["mktseg"] != null){
                    mktseg = nvQS["mktseg"].Trim().Length > 0 ? nvQS["mktseg"].Trim() : "0";
                }
                if (nvQS["scripcode"] != null){
                    scripcode = nvQS["scripcode"].Trim().Length > 0 ? nvQS["scripcode"].Trim() : "0";
                }
                if (nvQS["totalrange"] != null){
                    totalrange = nvQS["totalrange"].Trim().Length > 0 ? nvQS["totalrange"].Trim() : "0";
                }
                if (nvQS["liquidrange"] != null){
                    liquidrange = nvQS["liquidrange"].Trim().Length > 0 ? nvQS["liquidrange"].Trim() : "0";
                }
                if (nvQS["dayminmax"] != null){
                    dayminmax = nvQS["dayminmax"].Trim().Length > 0 ? nvQS["dayminmax"].Trim() : "0";
                }
                if (nvQS["liquidper"] != null){
                    liquidper = nvQS["liquidper"].Trim().Length > 0 ? nvQS["liquidper"].Trim() : "0";
                }
                if (nvQS["oprflag"] != null){
                    oprflag = nvQS["oprflag"].Trim().Length > 0 ? nvQS["oprflag"].Trim() : "0";
                }
                if (nvQS["colsep"] != null){
                    colsep = nvQS["colsep"].Trim();
                }
                if (nvQS["rowsep"] != null){
                    rowsep = nvQS["rowsep"].Trim();
                }

                // With the fixed colSeq this gives seven names. The Length > 1 guard would skip
                // adding columns for a single-name list.
                string[] sepColSeq = colSeq.Trim().Split('|');
                if (sepColSeq.Length > 1)
                {
                    for (int i = 0; i < sepColSeq.Length; i++)
                    {
                        dtNew.Columns.Add(sepColSeq[i].Trim());
                    }
                }


                // Builds a "key=value;" connection string from the request-supplied server,
                // database, user and password.
                string strConn = new DbConnectionStringBuilder { { "Server", DBIP }, { "DataBase", DBName }, { "Uid", DBUID }, { "Pwd", DBPWD } }.ConnectionString;
                Database DB = DatabaseFactory.CreateDatabase(strConn, true);
                // Only the exact string "4" selects the read path; any other value is passed as
                // the operation code to the add/update procedure.
                if (oprflag == "4")
                {
                    DataSet dsRes = DB.ExecuteDataSet("stp_LoadNCDEXConfigValue");
                    // Tables[0] is read without a table-count check; if that throws, the catch
                    // below handles it.
                    if (dsRes != null && dsRes.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < dsRes.Tables[0].Rows.Count; i++)
                        {
                            DataRow dr = dtNew.NewRow();
                            // The row is added before it is filled, so dtNew.Rows[i] refers to it;
                            // this holds because dtNew starts empty.
                            dtNew.Rows.Add(dr);

                            for (int j = 0; j < sepColSeq.Length; j++)
                            {
                                // Values are copied by column name. If the result lacks a listed
                                // column, an exception is thrown and no output is written.
                                dtNew.Rows[i][sepColSeq[j].Trim()] = dsRes.Tables[0].Rows[i][sepColSeq[j].Trim()];
                            }
                        }
                        strRes = ProcessDataTable(dtNew, colsep, rowsep);
                        // Example: two rows produce "a1~a2~…~a7|b1~…~b7" with the default
                        // separators, HTML-encoded before it is written.
                        Page.Response.Write(HttpUtility.HtmlEncode(strRes));
                        return true;
                    }
                    else
                    {
                        strRes = "No record found";
                    }
                }
                else
                {
                    // Non-numeric input makes Convert throw a FormatException, which reaches the
                    // catch. The returned dataset is discarded.
                    DB.ExecuteDataSet("stp_AddandUpdateNCDEXConfigValue"
                        , Convert.ToInt32(mktseg)
                        , Convert.ToInt32(scripcode)
                        , Convert.ToInt32(totalrange)
                        , Convert.ToInt32(liquidrange)
                        , Convert.ToDecimal(liquidper)
                        , Convert.ToDecimal(dayminmax)
                        , Convert.ToInt32(oprflag)
                    );
                }

            }
            catch (System.Exception ex)
            {
                // The response stays empty and the method still returns true.
                FT.LogWriter.WriteLog("LiquidityMasterViewStoreInDB.aspx", "Page_Load", ex.ToString(), "FE");
            }
        }
        return true;
    }

    /// <summary>
    /// Hides the DBPWD value before logging. Example: "DBIP=x&amp;DBPWD=abc&amp;y=1" becomes
    /// "DBIP=x&amp;DBPWD=****&amp;y=1"; the key match ignores case. Null or empty input is returned
    /// unchanged.
    /// </summary>
    private static string MaskPassword(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        return Regex.Replace(text, @"(DBPWD=)[^&]*", "$1****", RegexOptions.IgnoreCase);
    }


    /// <summary>
    /// Flattens a table into text: values are joined with colsep inside a row and rows are joined
    /// with rowsep. Example: rows (1,2,3) and (4,5,6) give "1~2~3|4~5~6".
    /// </summary>
    public static string ProcessDataTable(DataTable dt, string colsep, string rowsep)
    {
        String strData = string.Empty;
        // On any exception the method returns an empty string rather than partial text.
        try
        {
            int ncol = dt.Columns.Count;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A row separator goes before every row except when nothing has been written yet,
                // so the output has no leading separator.
                if (sb.Length != 0)
                {
                    sb.Append(rowsep);
                }
                for (int j = 0; j < ncol; j++)
                {
                    // The last column gets no trailing colsep; with a single column, values are
                    // written bare.
                    if (ncol == 1 || j == ncol - 1)
                    {
                        sb.Append(dt.Rows[i][j].ToString());
                    }
                    else
                    {
                        sb.Append(dt.Rows[i][j].ToString()).Append(colsep);
                    }
                }
            }
            strData = sb.ToString();

        }
        catch (Exception)
        {

        }

        return strData;
    }

}
