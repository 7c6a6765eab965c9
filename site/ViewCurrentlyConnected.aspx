<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ViewCurrentlyConnected.aspx.cs" Inherits="ViewCurrentlyConnected" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head id="Head1" runat="server">
    <title>Veltrano Event Monitoring Server &gt; Currently Connected</title>
    <link href="StyleSheet.css" type="text/css" rel="stylesheet" />
    <meta http-equiv="CACHE-CONTROL" content="NO-CACHE" />
</head>
<body>
    <form id="form1" runat="server">
      <asp:SiteMapPath ID="SiteMapPath1" runat="server"></asp:SiteMapPath>
      <hr />
      <br />
      <br />
      <br />
      <H3 id="users">
        Active Users</H3><br />
      <asp:GridView ID="gvUsers" runat="server" BackColor="White" 
          BorderColor="#E7E7FF" BorderStyle="None" DataSourceID=""
          BorderWidth="1px" CellPadding="8" Font-Size="8pt" GridLines="Horizontal" 
          AutoGenerateColumns="False" onsorting="gvUsers_Sorting">
        <FooterStyle BackColor="#B5C7DE" ForeColor="#4A3C8C" />
        <RowStyle BackColor="#C4E3C4" ForeColor="Black" />
        <Columns>
          <asp:TemplateField HeaderText="User">
            <EditItemTemplate>
              <asp:TextBox ID="TextBox1" runat="server" Text='<%# Bind("userid") %>' 
                  ></asp:TextBox>
            </EditItemTemplate>
            <ItemTemplate>
              <asp:Label ID="Label1" runat="server" Text='<%# GetUserLabel(Eval("userid")) %>' 
                  ></asp:Label>
            </ItemTemplate>
          </asp:TemplateField>
          <asp:BoundField DataField="MachineID" HeaderText="Machine" >
          </asp:BoundField>
        </Columns>
            <SelectedRowStyle BackColor="#738A9C" Font-Bold="True" ForeColor="#F7F7F7" />
            <PagerStyle BackColor="#E7E7FF" ForeColor="#4A3C8C" HorizontalAlign="Right" />
            <HeaderStyle BackColor="#34921C" Font-Bold="True" ForeColor="White" />
            <AlternatingRowStyle BackColor="#F7F7F7" />
        </asp:GridView>
        <asp:SqlDataSource ID="dsConnectedUsers" runat="server" ConnectionString="<%$ ConnectionStrings:ESDBConnectionString %>"
          ProviderName="<%$ ConnectionStrings:ESDBConnectionString.ProviderName %>" SelectCommand="">
        </asp:SqlDataSource>

        <br />
        <br />
      <H3 id="sessions">
        Active Sessions</H3><br />
      <asp:GridView ID="gvSessions" runat="server" BackColor="White" 
          BorderColor="#E7E7FF" BorderStyle="None"
          BorderWidth="1px" CellPadding="8" Font-Size="8pt" GridLines="Horizontal" 
          AutoGenerateColumns="False" onsorting="gvSessions_Sorting">
        <FooterStyle BackColor="#B5C7DE" ForeColor="#4A3C8C" />
        <RowStyle BackColor="#C4E3C4" ForeColor="Black" />
        <Columns>
          <asp:TemplateField HeaderText="Session">
            <EditItemTemplate>
              <asp:TextBox ID="TextBox1" runat="server" Text='<%# Bind("sessionid") %>' ></asp:TextBox>
            </EditItemTemplate>
            <ItemTemplate>
              <asp:Label ID="Label1" runat="server" Text='<%# GetSessionLabel(Eval("sessionid")) %>' ></asp:Label>
            </ItemTemplate>
          </asp:TemplateField>
          <asp:BoundField DataField="UserID" HeaderText="User"></asp:BoundField>
          <asp:BoundField DataField="MachineID" HeaderText="Machine" />
          <asp:BoundField DataField="ComponentId" HeaderText="Component" />
        </Columns>
            <SelectedRowStyle BackColor="#738A9C" Font-Bold="True" ForeColor="#F7F7F7" />
            <PagerStyle BackColor="#E7E7FF" ForeColor="#4A3C8C" HorizontalAlign="Right" />
            <HeaderStyle BackColor="#34921C" Font-Bold="True" ForeColor="White" />
            <AlternatingRowStyle BackColor="#F7F7F7" />
        </asp:GridView>
        <asp:SqlDataSource ID="dsConnectedSessions" runat="server" ConnectionString="<%$ ConnectionStrings:ESDBConnectionString %>"
          ProviderName="<%$ ConnectionStrings:ESDBConnectionString.ProviderName %>" SelectCommand="">
        </asp:SqlDataSource>
    

    
    </form>
</body>
</html>
