<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ViewEvents.aspx.cs" Inherits="ViewEvents" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.1//EN" "http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head runat="server"><title>Hummingbird Event Monitoring Server &gt; View Events</title><link href="stylesheet.css" rel="stylesheet" type="text/css" /><meta HTTP-EQUIV="CACHE-CONTROL" content="NO-CACHE" /></head>
<body>
    <form id="form1" runat="server">
    <div>
      <asp:SiteMapPath ID="SiteMapPath1" runat="server" />
      <hr />
      <br />
      <br />
      <br />
      <br />
      View Type
      <asp:DropDownList ID="cbLogType" runat="server" AutoPostBack="True" Width="159px" OnSelectedIndexChanged="cbLogType_SelectedIndexChanged">
        <asp:ListItem>By Date</asp:ListItem>
        <asp:ListItem>Most Recent</asp:ListItem>
      </asp:DropDownList><br />
        <br />
      <asp:MultiView ID="MultiView1" runat="server">
        <asp:View ID="viewByDate" runat="server">
        <table>
            <tr>
                <td valign="middle">
                  Show events between&nbsp;
                </td>
                <td style="width: 100px" valign="middle">
                    <asp:TextBox ID="tbStartDate" runat="server"></asp:TextBox></td>
                <td valign="middle">
                  &nbsp;and&nbsp;</td>
                <td style="width: 100px" valign="middle">
                    <asp:TextBox ID="tbEndDate" runat="server"></asp:TextBox></td>
              <td style="width: 100px" valign="middle">
                <asp:Button ID="btnSubmit" runat="server" Text="Submit" />
                <asp:Button ID="btnEndDate" runat="server" Text="End Date" Visible="False" /></td>
              <td style="width: 100px">
              </td>
            </tr>
        </table>
        </asp:View>
        <asp:View ID="viewMostRecent" runat="server">
          <table>
            <tr>
              <td style="width: 100px" valign="middle">
                Show</td>
              <td valign="middle">
                <asp:TextBox ID="tbMostRecent" runat="server" Width="47px"></asp:TextBox></td>
              <td style="width: 100px" valign="middle">
                &nbsp;most recent</td>
              <td style="width: 100px" valign="middle">
                <asp:Button ID="Button1" runat="server" Text="Submit" /></td>
            </tr>
          </table>
          <asp:Label ID="tlNumberError" runat="server" ForeColor="Red"></asp:Label><br />
        </asp:View>
      </asp:MultiView>
      <asp:Label ID="tlQueryError" runat="server" ForeColor="Red"></asp:Label>&nbsp;<br />
      <br />
        <asp:GridView ID="gvEvents" runat="server" BackColor="White" BorderColor="#E7E7FF" BorderStyle="None" BorderWidth="1px" CellPadding="8" GridLines="Horizontal" Font-Size="8pt" AutoGenerateColumns="False" OnSorting="gvEvents_Sorting">
          <FooterStyle BackColor="#B5C7DE" ForeColor="#4A3C8C" />
          <RowStyle BackColor="#C4E3C4" ForeColor="Black" />
          <SelectedRowStyle BackColor="#738A9C" Font-Bold="True" ForeColor="#F7F7F7" />
          <PagerStyle BackColor="#E7E7FF" ForeColor="#4A3C8C" HorizontalAlign="Right" />
          <HeaderStyle BackColor="#349220" Font-Bold="True" ForeColor="White" />
          <AlternatingRowStyle BackColor="#F7F7F7" />
          <Columns>
            <asp:TemplateField HeaderText="User">
              <EditItemTemplate>
                <asp:TextBox ID="TextBox2" runat="server" Text='<%# Bind("userid") %>'></asp:TextBox>
              </EditItemTemplate>
              <ItemTemplate>
                <asp:Label ID="Label2" runat="server" Text='<%# GetUserLabel(Eval("userid")) %>'></asp:Label>
              </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="machineid" HeaderText="Machine" />
            <asp:BoundField DataField="Componentid" HeaderText="Component" />
            <asp:BoundField DataField="eventid" HeaderText="Event" />
            <asp:TemplateField HeaderText="Parameter 1">
              <EditItemTemplate>
                <asp:TextBox ID="TextBox1" runat="server" Text='<%# Bind("EventParam1") %>'></asp:TextBox>
              </EditItemTemplate>
              <ItemTemplate>
                <asp:Label ID="Label1" runat="server" Text='<%# GetSessionLabel(Eval("EventParam1")) %>'></asp:Label>
              </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="EventParam2" HeaderText="Parameter 2" />
            <asp:BoundField DataField="EventParam3" HeaderText="Parameter 3" />
            <asp:BoundField DataField="EventParam4" HeaderText="Parameter 4" />
            <asp:BoundField DataField="EventTime" HeaderText="Time" />
          </Columns>
        </asp:GridView>
      <br />
      &nbsp;&nbsp;
      
        <asp:SqlDataSource ID="dsEvents" runat="server" ConnectionString="<%$ ConnectionStrings:ESDBConnectionString %>"
          ProviderName="<%$ ConnectionStrings:ESDBConnectionString.ProviderName %>"
          SelectCommand="SELECT UserID, ComponentID, EventID, EventParam1, EventParam2, EventParam3, EventParam4, EventTime FROM events"></asp:SqlDataSource>
    
    </div>
    </form>
</body>
</html>
