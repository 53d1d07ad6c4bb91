<%@ Page Language="C#" AutoEventWireup="false" Inherits="TelvoNo.TelvoNo" %>
