<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="_Default" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.1//EN" "http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head runat="server">
    <title>Fieldlark Event Monitoring Server &gt; Console</title>
    <link href="StyleSheet.css" rel="stylesheet" type="text/css" />
    <meta HTTP-EQUIV="CACHE-CONTROL" content="NO-CACHE" />
</head>
<body>
    <form id="form1" runat="server">
    <div>
      <asp:SiteMapPath ID="SiteMapPath1" runat="server" />
      <asp:Label ID="labelConcurrentUsers" runat="server" />
      <asp:Label ID="labelCurrentlyRunningSessions" runat="server" />
      <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/ViewInstallations.aspx">View Installed Products</asp:HyperLink>&nbsp;<br />
      <br />
      <asp:HyperLink ID="HyperLink10" runat="server" NavigateUrl="~/ViewUsage.aspx">View Component Usage</asp:HyperLink><br />
      <br />
      <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/ViewEvents.aspx">View Events</asp:HyperLink>&nbsp;<br />
      <br />
      <br />
      <strong><span style="font-size: 12pt">Other</span></strong><br />
      <br />
      <asp:HyperLink ID="HyperLink9" runat="server" NavigateUrl="~/Maintenance.aspx">Maintenance</asp:HyperLink>&nbsp;<br />
      <br />
      <br />
      <br />
      &nbsp;&nbsp;<br />
      <br />
      <br />
      <br />
      <br />
      <br />
      <asp:Label ID="Label1" runat="server" Text="Internal Links (Will not ship)" Visible="False"></asp:Label><br />
      <br />
      <br />
      <asp:HyperLink ID="HyperLink8" runat="server" NavigateUrl="~/TestGraphing.aspx" Visible="False">Charting</asp:HyperLink><br />
      <br />
      <asp:HyperLink ID="HyperLink6" runat="server" NavigateUrl="~/RegisterUser.aspx" Visible="False">User Registration</asp:HyperLink><br />
      <br />
      <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/RegisterInstallation.aspx" Visible="False">Installation Registration</asp:HyperLink><br />
      <br />
      <asp:HyperLink ID="HyperLink4" runat="server" NavigateUrl="~/RegisterEvent.aspx" Visible="False">Event Registration</asp:HyperLink><br />
      <br />
      <asp:HyperLink ID="HyperLink7" runat="server" NavigateUrl="~/ViewUsers.aspx" Visible="False">View Users</asp:HyperLink><br />
      <br />
      <asp:HyperLink ID="HyperLink5" runat="server" NavigateUrl="~/DBServerSetup.aspx" Visible="False">Database Setup</asp:HyperLink><br />
    </div>
    </form>
</body>
</html>
