<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ViewSessionDetail.aspx.cs" Inherits="ViewSessionDetail" EnableSessionState="True" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head id="head" runat="server">
    <title>Hummingbird Event Monitoring Server &gt; Session Detail</title>
    <link rel="stylesheet" type="text/css" href="Stylesheet.css" />
    <meta http-equiv="CACHE-CONTROL" content="NO-CACHE" />
</head>
<body>
    <form id="form1" runat="server">
    <div id="wrapper">
      <asp:label id="mapSitePath" runat="server" Text=""></asp:label>
      <hr />
      <br />
      <br />
      <H3><asp:label id="tlSession" runat="server" Text=""></asp:label></H3>
        <asp:gridview 
        id="gvEvents" 
        runat="server" 
        cellpadding="8" 
        backcolor="White" 
        foreColor="Black" 
        bordercolor="#E7E7FF" 
        borderwidth="1px" 
        BorderStyle="None" 
        Font-Size="8pt" 
        gridlines = "Horizontal" 
        DataSourceID=""
        >
        <AlternatingRowStyle BackColor="#F7F7F7"></AlternatingRowStyle>
        <RowStyle BackColor="#C4E3C4" ForeColor="Black" ></RowStyle>
        <SelectedRowStyle BackColor="#738A9C" ForeColor="#f7f7f7" Font-Bold="True" />
        <PagerStyle BackColor="#E7E7FF" ForeColor="#4A3C8C" HorizontalAlign="Right" />
        <HeaderStyle BackColor="#349220" ForeColor="WHITE" Font-Bold="True" />
        <FooterStyle BackColor="#B5C7DE" ForeColor="#4A3C8C" />
        </asp:gridview>
      <br />
    
      <asp:sqldatasource 
        id="dsEvents"
        runat="server"
        selectCommand="SELECT UserID, ComponentID, EventID, EventParam1, EventParam2, EventParam3, EventParam4, EventTime FROM events"
        ConnectionString="<%$ ConnectionStrings:ESDBConnectionString %>"
        ProviderName="<%$ ConnectionStrings:ESDBConnectionString.ProviderName %>">
      </asp:sqldatasource>
    </div>
    </form>
</body>
</html>
