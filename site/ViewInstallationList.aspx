<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ViewInstallationList.aspx.cs" Inherits="ViewInstallationList" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head runat="server">
    <title>Hummingbird Event Monitoring Server &gt; View Installation Details</title>
    <link href="Stylesheet.css" rel="stylesheet" type="text/css" />
    <meta HTTP-EQUIV="CACHE-CONTROL" content="NO-CACHE" />
</head>
<body>
    <form id="form1" runat="server">
    <div>
      <asp:SiteMapPath ID="SiteMapPath1" runat="server">
      </asp:SiteMapPath>
      <hr />
      <br />
      <asp:Label ID="tlHeader" runat="server"></asp:Label><br />
      <asp:GridView ID="gvList" runat="server" CellPadding="4" ForeColor="#333333" GridLines="None" AutoGenerateColumns="False">
        <FooterStyle BackColor="#B5C7DE" Font-Bold="True" ForeColor="#4A3C8C" />
        <RowStyle BackColor="#C4E3C4" ForeColor="Black" />
        <PagerStyle BackColor="#E7E7FF" ForeColor="#4A3C8C" HorizontalAlign="Right" />
        <SelectedRowStyle BackColor="#738A9C" Font-Bold="True" ForeColor="#F7F7F7" />
        <HeaderStyle BackColor="#349220" Font-Bold="True" ForeColor="#F7F7F7" />
        <AlternatingRowStyle BackColor="#F7F7F7" />
        <Columns>
          <asp:TemplateField HeaderText="Machine">
            <EditItemTemplate>
              <asp:TextBox ID="TextBox1" runat="server" Text='<%# Bind("Machine") %>'></asp:TextBox>
            </EditItemTemplate>
            <ItemTemplate>
              <asp:Label ID="Label1" runat="server" Text='<%# GetMachine(DataBinder.Eval(Container.DataItem, "Machine")) %>'></asp:Label>
            </ItemTemplate>
          </asp:TemplateField>
          <asp:BoundField DataField="Installation Date" HeaderText="Installation Date" />
        </Columns>
      </asp:GridView>
    
    </div>
      <asp:SqlDataSource ID="dsInstallations" runat="server" ConnectionString="<%$ ConnectionStrings:ESDBConnectionString %>" ProviderName="<%$ ConnectionStrings:ESDBConnectionString.ProviderName %>"></asp:SqlDataSource>
    </form>
</body>
</html>
