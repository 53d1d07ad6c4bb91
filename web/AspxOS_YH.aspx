<%@ Page Language="C#" AutoEventWireup="false" Inherits="AspxOS_YH.AspxOS_YH" %>
