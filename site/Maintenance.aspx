<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Maintenance.aspx.cs" Inherits="Maintenance" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head runat="server">
    <title>Hummingbird Event Monitoring Server &gt; Maintenance</title>
    <link href="StyleSheet.css" rel="stylesheet" type="text/css" />
    <meta HTTP-EQUIV="CACHE-CONTROL" content="NO-CACHE" />
</head>
<body>
    <form id="form1" runat="server">
    <div>
      <asp:SiteMapPath ID="SiteMapPath1" runat="server">
      </asp:SiteMapPath>
      <hr />
      <br /><h3>
        Active Sessions</h3>
      Mark all sessions active for more than
      <asp:TextBox ID="tbMinutes" runat="server" Width="47px"></asp:TextBox>
      minutes as inactive.
      <br />
      <br />
      <asp:Button ID="btnCleanupConnected" runat="server" OnClick="btnCleanupConnected_Click" Text="OK" Width="70px" /><br />
      <br />
      <asp:Label ID="tlError" runat="server" ForeColor="Red"></asp:Label>
      <asp:Label ID="tlResults" runat="server" ForeColor="#00C000"></asp:Label><br />
      <br /><h3>Product Installation</h3>
      Clean up installation registration for Machine:
      <asp:TextBox ID="tbMachine" runat="server" Width="154px"></asp:TextBox>&nbsp;<br />
      <br />
      and Product:
      <asp:DropDownList ID="cbProduct" runat="server" DataSourceID="dsComponentList" DataTextField="productid" DataValueField="productid" Width="277px">
      </asp:DropDownList>
      <br />
      <br />
      <asp:Button ID="btnCleanupinstallation" runat="server" OnClick="btnCleanupinstallation_Click" Text="OK" Width="70px" /><br />
      <br />
      <asp:Label ID="tlError2" runat="server" ForeColor="Red"></asp:Label>
      <asp:Label ID="tlResults2" runat="server" ForeColor="#00C000"></asp:Label></div>
      <asp:SqlDataSource ID="dsComponentList" runat="server" ConnectionString="<%$ ConnectionStrings:ESDBConnectionString %>"
        ProviderName="<%$ ConnectionStrings:ESDBConnectionString.ProviderName %>" SelectCommand="SELECT distinct productid FROM installations">
      </asp:SqlDataSource>
      
    </form>
</body>
</html>
