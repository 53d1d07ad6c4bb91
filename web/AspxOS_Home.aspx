<%@ Page Language="C#" AutoEventWireup="false" Inherits="TeldeLix.AspxOS_Home" %>
