/*
 * Lists the distinct machines and installation times recorded for one product. The product id
 * comes from the "pi" query value, or else from the session value saved by an earlier request.
 * ReadRecords binds the grid with that id, and GetMachine turns a machine id into an encoded link
 * to the machine detail page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Specialized;

public partial class ViewInstallationList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        NameValueCollection queryString = Request.QueryString;
        string[] productValues;

        string strProductid = "";

        productValues = queryString.GetValues("pi");

        if (queryString.HasKeys() && productValues != null)
        {
            strProductid = productValues[0];
            // Underscores become spaces, so "Big_App" is looked up as "Big App".
            strProductid = strProductid.Replace("_", " ");

            //Assign it to the Session State Object for later use
            Session["InstallationList"] = strProductid;
        }
        else if (Session["InstallationList"] != null)
        {
            strProductid = (Session["InstallationList"].ToString());
        }

        // With no query value and no session value the id stays empty, and the grid is left
        // unbound.
        if (strProductid.Length > 0)
        {

            ReadRecords(strProductid);

        }
    }

    #region Various Other Methods needed throughout this page.



    protected void ReadRecords(string strProductid)
    {

      //Create the SQL Statement
      dsInstallations.SelectCommand = "SELECT distinct machineid as 'Machine',InstallationTime As 'Installation Date' from installations where productid = ?";
      // Clearing first leaves exactly one parameter for the single "?" placeholder.
      dsInstallations.SelectParameters.Clear();
      dsInstallations.SelectParameters.Add(new Parameter("productid", TypeCode.String, strProductid));
      gvList.DataSource = dsInstallations;
      gvList.DataBind();

      tlHeader.Text = "<H3>" + HttpUtility.HtmlEncode(strProductid) + "</H3>";
    }

    protected string GetMachine(object machineId)
    {
        // The id is URL-encoded and then HTML-encoded, so it cannot break the query string or the
        // href attribute.
        string strlinkContent;

        //build up the link to the event view
        strlinkContent = "<a href=\"ViewMachineDetail.aspx?mi=" + HttpUtility.HtmlEncode(HttpUtility.UrlEncode(machineId.ToString())) + "\">" + HttpUtility.HtmlEncode(machineId.ToString()) + "</a>";

        return strlinkContent;
    }

    #endregion
}
