<%@ Page Language="C#" AutoEventWireup="true" CodeFile="RegisterEvent.aspx.cs" Inherits="RegisterEvent" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.1//EN" "http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head runat="server">
    <title>Event Server &gt; Register Event</title>
    <link href="Stylesheet.css" rel="stylesheet" type="text/css" />
    <meta http-equiv="CACHE-CONTROL" content="NO-CACHE" />
</head>
<body>
    <form id="form1" runat="server">
    <div>
      <asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:ESDBConnectionString %>"
          ProviderName="<%$ ConnectionStrings:ESDBConnectionString.ProviderName %>" SelectCommand="SELECT * FROM 'events'"></asp:SqlDataSource>
      &nbsp;</div>
    </form>
</body>
</html>
