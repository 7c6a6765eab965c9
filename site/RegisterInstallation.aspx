<%@ Page Language="C#" AutoEventWireup="true" CodeFile="RegisterInstallation.aspx.cs" Inherits="RegisterInstallation" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.1//EN" "http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head runat="server">
    <title>Event Server > Register Installation</title>
    <link href="Stylesheet.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
    <div>
      <br />
      <br />
      <br />
      &nbsp;</div>
    </form>
</body>
</html>
