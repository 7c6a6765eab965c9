/*
 * Reads database settings from the application configuration and turns them into pieces of SQL
 * text: the connection string, the server kind, and a current-time expression. CurrentTimeMethod
 * calls ServerType, which reads AppSettings again on every access. TimeAsString builds "year-MM-dd
 * HH:mm:ss" text by hand with zero padding.
 */
using System;
using System.Configuration;

/// <summary>
/// ESDBConnection 的摘要描述
/// </summary>
public class ESDBConnection
{
    public ESDBConnection()
    {

    }

    //-- Share Property --

    public static string DBConnectionString
    {
        get
        {
            // Stays empty if no connection string has that name.
            string strConnection = "";
            foreach (ConnectionStringSettings CS in ConfigurationManager.ConnectionStrings)
            {
                if (CS.Name == "ESDBConnectionString")
                {
                    strConnection = CS.ConnectionString;
                }
            }
            
            return strConnection;
        }
    }

    public static DatabaseServerType ServerType
    {
        get
        {
            // The ESDBServerType key is required: GetValues returns null when it is absent, and
            // the indexing then throws.
            string strDBResult = ConfigurationManager.AppSettings.GetValues("ESDBServerType")[0];
            
            // Matching is case-sensitive, so any other value, "mssql" included, is treated as
            // Access.
            if (strDBResult == "MSSQL")
            {
                return DatabaseServerType.MSSQL;
            }
            else if (strDBResult == "MYSQL")
            {
                return DatabaseServerType.MYSQL;
            }
            else
            {
                return DatabaseServerType.MSACCESS;
            }
        }
    }

    public static string CurrentTimeMethod
    {
        get
        {
            switch (ServerType)
            {
                case DatabaseServerType.MSSQL:
                    {
                        return "GETDATE()";
                    }
                case DatabaseServerType.MYSQL:
                    {
                        return "NOW()";
                    }
                case DatabaseServerType.MSACCESS:
                    {
                        // Access date literals go between # signs. This one holds only the web
                        // server's local date, in the current culture's short format, with no time
                        // part.
                        return "#" + DateTime.Now.ToShortDateString() + "#";
                    }
                default:
                    {
                        return "GETDATE()";
                    }
            }
        }
    }
    
    //-- Enum --

    public enum DatabaseServerType
    {
        MSSQL = 1,//for MS SQL Server
        MYSQL = 2,//for MY SQL Server
        MSACCESS = 3//for MS Access
    }

    //-- share methods
    public static string TimeAsString(DateTime dtNow)
    {
        string sReturn = dtNow.Year + "-";
            
        // A value under 10 gets a leading zero, so month 3 becomes "03".
        if (dtNow.Month < 10) 
            sReturn += "0";
        sReturn += dtNow.Month;
        sReturn += "-";

        if (dtNow.Day < 10) 
            sReturn += "0";
        sReturn += dtNow.Day;
        sReturn += " ";

        // DateTime.Hour runs from 0 to 23, so this is a 24-hour clock.
        if (dtNow.Hour < 10) 
            sReturn += "0";
        sReturn += dtNow.Hour;
        sReturn += ":";

        if (dtNow.Minute < 10) 
            sReturn += "0";
        sReturn += dtNow.Minute;
        sReturn += ":";

        if (dtNow.Second < 10) 
            sReturn += "0";
        sReturn += dtNow.Second;
        return sReturn;
    }

}
