/*
 * Renders a page listing the installation records stored for one machine. The control tree is
 * built in code during framework initialization: a head with title, stylesheet and no-cache meta
 * tag, then a form holding a breadcrumb, a heading label, a five-column grid and a SQL data
 * source. On load, the machine ID comes from the "mi" query value, or else from the ID the session
 * kept from an earlier request. ReadRecords then queries the installations table for that ID,
 * binds the grid and sets the heading.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Web;
using System.Web.Compilation;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

/// <summary>
/// Implementing IRequiresSessionState gives the page the Session that Page_Load reads and writes.
/// </summary>
public class ViewMachineDetail : System.Web.UI.Page, IRequiresSessionState
{
    protected SiteMapPath SiteMapPath1;
    protected Label tlMachine;
    protected GridView gvList;
    protected SqlDataSource dsInstallations;
    protected HtmlForm form1;

    protected override void FrameworkInitialize()
    {
        base.FrameworkInitialize();
        // Building the tree here, before the lifecycle events run, means gvList, tlMachine and
        // dsInstallations already exist when Page_Load calls ReadRecords.
        BuildControlTree();
    }

    private void BuildControlTree()
    {
        Controls.Add(new LiteralControl("\r\n\r\n<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n\r\n<html xmlns=\"http://www.w3.org/1999/xhtml\" >\r\n"));
        Controls.Add(BuildHead());
        Controls.Add(new LiteralControl("\r\n<body>\r\n    "));
        Controls.Add(BuildForm());
        Controls.Add(new LiteralControl("\r\n</body>\r\n</html>\r\n"));
    }

    private HtmlHead BuildHead()
    {
        HtmlHead head = new HtmlHead("head");

        HtmlTitle title = new HtmlTitle();
        title.Text = "Fabrikam Event Monitoring Server &gt; View Machine Detail";
        head.Controls.Add(title);

        HtmlLink link = new HtmlLink();
        link.Href = "Stylesheet.css";
        link.Attributes["rel"] = "stylesheet";
        link.Attributes["type"] = "text/css";
        head.Controls.Add(link);

        HtmlMeta meta = new HtmlMeta();
        meta.HttpEquiv = "CACHE-CONTROL";
        meta.Content = "NO-CACHE";
        head.Controls.Add(meta);

        return head;
    }

    private HtmlForm BuildForm()
    {
        form1 = new HtmlForm();
        form1.ID = "form1";

        SiteMapPath1 = new SiteMapPath();
        SiteMapPath1.ID = "SiteMapPath1";
        form1.Controls.Add(SiteMapPath1);

        // The heading label sits between these literal H3 tags and the next literal.
        form1.Controls.Add(new LiteralControl("\r\n      <hr />\r\n      <br />\r\n      <br />\r\n      <H3>"));

        tlMachine = new Label();
        tlMachine.ID = "tlMachine";
        tlMachine.Text = "";
        form1.Controls.Add(tlMachine);

        form1.Controls.Add(new LiteralControl("</H3><br />\r\n      <br />\r\n      "));

        form1.Controls.Add(BuildGrid());

        form1.Controls.Add(new LiteralControl("\r\n    </div>\r\n      "));

        dsInstallations = new SqlDataSource();
        dsInstallations.ID = "dsInstallations";
        // Both values come from the configuration entry named ESDBConnectionString, and the
        // provider name picks the ADO.NET provider that runs the query.
        dsInstallations.ConnectionString = ConnectionStringsExpressionBuilder.GetConnectionString("ESDBConnectionString");
        dsInstallations.ProviderName = ConnectionStringsExpressionBuilder.GetConnectionStringProviderName("ESDBConnectionString");
        form1.Controls.Add(dsInstallations);

        form1.Controls.Add(new LiteralControl("\r\n    "));

        return form1;
    }

    private GridView BuildGrid()
    {
        gvList = new GridView();
        gvList.ID = "gvList";
        gvList.CellPadding = 4;
        gvList.ForeColor = Color.FromArgb(51, 51, 51);
        gvList.GridLines = GridLines.None;
        // Only the five bound fields added below are shown, in the order they are added, and both
        // version columns share the header "Version".
        gvList.AutoGenerateColumns = false;

        gvList.FooterStyle.BackColor = Color.FromArgb(181, 199, 222);
        gvList.FooterStyle.Font.Bold = true;
        gvList.FooterStyle.ForeColor = Color.FromArgb(74, 60, 140);

        gvList.RowStyle.BackColor = Color.FromArgb(196, 227, 196);
        gvList.RowStyle.ForeColor = Color.Black;

        gvList.PagerStyle.BackColor = Color.FromArgb(231, 231, 255);
        gvList.PagerStyle.ForeColor = Color.FromArgb(74, 60, 140);
        gvList.PagerStyle.HorizontalAlign = HorizontalAlign.Right;

        gvList.SelectedRowStyle.BackColor = Color.FromArgb(115, 138, 156);
        gvList.SelectedRowStyle.Font.Bold = true;
        gvList.SelectedRowStyle.ForeColor = Color.FromArgb(247, 247, 247);

        gvList.HeaderStyle.BackColor = Color.FromArgb(52, 146, 32);
        gvList.HeaderStyle.Font.Bold = true;
        gvList.HeaderStyle.ForeColor = Color.FromArgb(247, 247, 247);

        gvList.AlternatingRowStyle.BackColor = Color.FromArgb(247, 247, 247);

        AddColumn("UserId", "User");
        AddColumn("ProductId", "Product");
        AddColumn("ProductVersion", "Version");
        AddColumn("ComponentId", "Component");
        AddColumn("ComponentVersion", "Version");

        return gvList;
    }

    private void AddColumn(string dataField, string headerText)
    {
        BoundField field = new BoundField();
        field.DataField = dataField;
        field.HeaderText = headerText;
        gvList.Columns.Add(field);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        NameValueCollection queryString = Request.QueryString;

        // OPTIONS:
        // FIRST - if see request with parameters, RELOAD the settings into the Session
        string[] values = queryString.GetValues("mi");
        // An mi value in the query string wins over the session, and only its first value is used
        // if mi is repeated.
        if (queryString.HasKeys() == true && values != null && values.Length > 0)
        {
            string machineID = values[0];
            // Underscores stand for spaces in the query value, so ?mi=LAB_PC_01 becomes the ID
            // "LAB PC 01".
            machineID = machineID.Replace("_", " ");
            // Storing the ID lets later requests without mi, such as postbacks, show the same
            // machine.
            Session["MachineDetail"] = machineID;
            ReadRecords(machineID);
        }
        else
        {
            // With neither a query value nor a stored ID, ReadRecords is not called, so the grid
            // is never bound and the heading stays empty.
            if (Session["MachineDetail"] != null)
            {
                ReadRecords(Session["MachineDetail"].ToString());
            }
        }
    }

    protected void ReadRecords(string strMachineID)
    {
        dsInstallations.SelectCommand = "SELECT UserID, ProductID, ProductVersion, ComponentID, ComponentVersion from installations where machineid = ? ORDER BY ProductId, ProductVersion, ComponentId, ComponentVersion";
        // Clearing first leaves exactly one parameter, which fills the single ? placeholder by
        // position. Without it, a second call would add another MachineID parameter.
        dsInstallations.SelectParameters.Clear();
        dsInstallations.SelectParameters.Add("MachineID", strMachineID);
        // DataBind runs the select at this point in Page_Load rather than later in the page
        // lifecycle.
        gvList.DataSource = dsInstallations;
        gvList.DataBind();

        // Fill in the machine heading
        tlMachine.Text = "<H3>" + HttpUtility.HtmlEncode(strMachineID) + "</H3>";
    }
}
