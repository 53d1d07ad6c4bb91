<%@ Page Language="C#" AutoEventWireup="false" Inherits="AspxOS_PB.AspxOS_PB" %>
