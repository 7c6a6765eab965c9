<%@ Page Language="C#" AutoEventWireup="true" Inherits="ViewMachineDetail" %>
