<%@ Page Language="C#" AutoEventWireup="false" Inherits="TeldeLix.TeldeLix" %>
