<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ViewInstallations.aspx.cs" Inherits="ViewInstallations" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.1//EN" "http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head runat="server">
    <title>Contoso Event Monitoring Server &gt; View Product Installations</title>
    <link href="Stylesheet.css" rel="stylesheet" type="text/css" />
    <meta http-equiv="CACHE-CONTROL" content="NO-CACHE" />
</head>
<body>
    <form id="form1" runat="server">
    <div>
      <asp:SiteMapPath ID="SiteMapPath1" runat="server">
      </asp:SiteMapPath>
      <hr />
      <br />
      <br />
      <H3>Summary by Product</H3><br />
      <br />
      <asp:GridView ID="GridViewProductFamilies" runat="server" BackColor="White" BorderColor="#E7E7FF"
        BorderStyle="None" BorderWidth="1px" CellPadding="3" DataSourceID="dsInstallationsProductFamily"
        GridLines="Horizontal" Font-Size="8pt" AutoGenerateColumns="False">
        <FooterStyle BackColor="#B5C7DE" ForeColor="#4A3C8C" />
        <RowStyle BackColor="#C4E3C4" ForeColor="Black" />
        <PagerStyle BackColor="#E7E7FF" ForeColor="#4A3C8C" HorizontalAlign="Right" />
        <SelectedRowStyle BackColor="#738A9C" Font-Bold="True" ForeColor="#F7F7F7" />
        <HeaderStyle BackColor="#349220" Font-Bold="True" ForeColor="#F7F7F7" />
        <AlternatingRowStyle BackColor="#F7F7F7" />
        <Columns>
          <asp:BoundField DataField="productid" HeaderText="Product" />
          <asp:TemplateField HeaderText="Total">
            <EditItemTemplate>
              <asp:TextBox ID="TextBox1" runat="server" Text='<%# Bind("productid") %>'></asp:TextBox>
            </EditItemTemplate>
            <ItemTemplate>
              <asp:Label ID="Label1" runat="server" Text='<%# GetProductInstallCount(Eval("productid")) %>'></asp:Label>
            </ItemTemplate>
          </asp:TemplateField>
        </Columns>
      </asp:GridView>
      &nbsp; &nbsp;
      <asp:SqlDataSource ID="dsInstallationsProductFamily" runat="server"
        ConnectionString="<%$ ConnectionStrings:ESDBConnectionString %>"
        ProviderName="<%$ ConnectionStrings:ESDBConnectionString.ProviderName %>"
        SelectCommand="select ProductID from installations group by ProductID order by ProductID"></asp:SqlDataSource>
      <br />
      <br />
      <br />
      <strong><span style="font-size: 12pt">
      </span></strong>

    </div>
    </form>
</body>
</html>
