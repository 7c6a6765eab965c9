<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ViewUserConnectionsDetail.aspx.cs" Inherits="ViewUserConnectionsDetail" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head runat="server">
    <title>Larkspur Event Monitoring Server &gt; Session Detail</title>
    <link href="Stylesheet.css" rel="stylesheet" type="text/css" />
    <meta HTTP-EQUIV="CACHE-CONTROL" content="NO-CACHE" />
</head>
<body>
    <form id="form1" runat="server">
    <div>
      <asp:Label ID="mapSitePath" runat="server" Text=""></asp:Label>
      <hr />
      <br />
      <br />
      <H3><asp:Label ID="tlUser" runat="server" Text=""></asp:Label></H3>
        <asp:GridView ID="gvEvents" runat="server" BackColor="White" BorderColor="#E7E7FF"
            BorderStyle="None" BorderWidth="1px" CellPadding="8" DataSourceID=""
            GridLines="Horizontal" Font-Size="8pt">
            <FooterStyle BackColor="#B5C7DE" ForeColor="#4A3C8C" />
            <RowStyle BackColor="#C4E3C4" ForeColor="Black" />
            <SelectedRowStyle BackColor="#738A9C" Font-Bold="True" ForeColor="#F7F7F7" />
            <PagerStyle BackColor="#E7E7FF" ForeColor="#4A3C8C" HorizontalAlign="Right" />
            <HeaderStyle BackColor="#349220" Font-Bold="True" ForeColor="White" />
            <AlternatingRowStyle BackColor="#F7F7F7" />
        </asp:GridView>
      <br />
      <asp:SqlDataSource ID="dsEvents" runat="server"
          ConnectionString="<%$ ConnectionStrings:ESDBConnectionString %>"
          ProviderName="<%$ ConnectionStrings:ESDBConnectionString.ProviderName %>"
          SelectCommand="SELECT UserID, ComponentID, EventID, EventParam1, EventParam2, EventParam3, EventParam4, EventTime FROM events"></asp:SqlDataSource>
    </div>
    </form>
</body>
</html>
