using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ViewEvents : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void gvEvents_Sorting(object sender, GridViewSortEventArgs e)
    {

    }




    protected string GetUserLabel(object userid)
    {
        return App_Code.Translate.GetUserLabel(userid);

    }

    protected string GetSessionLabel(object sessionid)
    {
            // DataBinder.Eval yields DBNull for a NULL column, whose ToString() is empty, so NULL
            // and blank parameters render as an empty cell without a lookup.
            if (sessionid.ToString().Length <= 0)
                return "";

            return App_Code.Translate.GetSessionLabel(sessionid);

    }

    protected void cbLogType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 0 is "By Date", matching the ListItem order in the markup; reordering those items
        // swaps these branches.
        if (cbLogType.SelectedIndex == 0)
        {
            btnSubmit.Visible = true;
            btnEndDate.Visible = false;
            MultiView1.SetActiveView(viewByDate);
            // Error labels are cleared only when switching to By Date.
            tlNumberError.Text = "";
            tlQueryError.Text = "";
        }
        else  // Most recent
        {
            btnSubmit.Visible = false;
            btnEndDate.Visible = true;
            MultiView1.SetActiveView(viewMostRecent);

        }

    }


}
