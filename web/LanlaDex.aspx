<%@ Page Language="C#" AutoEventWireup="false" Inherits="LanlaDex.LanlaDex" %>
