<%@ Page Language="C#" AutoEventWireup="true" Inherits="ViewUsage" %>
<%@ Register Assembly="JalriVia" Namespace="JalriVia" TagPrefix="jv" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head runat="server">
    <title>Event Monitoring Server &gt; View Component Usage</title>
    <link href="Stylesheet.css" rel="stylesheet" type="text/css" />
    <meta http-equiv="CACHE-CONTROL" content="NO-CACHE" />
</head>
<body>
    <form id="form1" runat="server">
      <asp:SiteMapPath ID="SiteMapPath1" runat="server" />
      <hr />
      Component
      <asp:DropDownList ID="comboboxComponentList" runat="server" DataSourceID="dsComponentList" DataTextField="componentid" DataValueField="componentid" />
      from <asp:TextBox ID="tbDate1" runat="server" />
      to <asp:TextBox ID="tbDate2" runat="server" /><br />
      every <asp:TextBox ID="tbInterval" runat="server" Width="47px" />
      <asp:DropDownList ID="cbIntervalType" runat="server">
        <asp:ListItem>Seconds</asp:ListItem>
        <asp:ListItem>Minutes</asp:ListItem>
        <asp:ListItem>Hours</asp:ListItem>
      </asp:DropDownList>
      <asp:CheckBox ID="checkboxOmitEmptySlices" runat="server" Text="Omit empty slices" />
      <asp:Button ID="btnSubmit" runat="server" Text="Submit" /><br />
      <asp:SqlDataSource ID="dsComponentList" runat="server" ConnectionString="<%$ ConnectionStrings:ESDBConnectionString %>"
        ProviderName="<%$ ConnectionStrings:ESDBConnectionString.ProviderName %>" SelectCommand="SELECT DISTINCT componentid FROM events ORDER BY componentid" />
      <jv:WebChartControl ID="chartUsage" runat="server" Width="600px" Height="400px" />
      <asp:Table ID="tableMotion" runat="server" />
      <asp:Table ID="tableWeather" runat="server" />
      <asp:Table ID="tableReport" runat="server" GridLines="Horizontal" CellPadding="4" />
    </form>
</body>
</html>
