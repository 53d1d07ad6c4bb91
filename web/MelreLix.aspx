<%@ Page Language="C#" AutoEventWireup="true" Inherits="MelreLix.MelreLix" %>
