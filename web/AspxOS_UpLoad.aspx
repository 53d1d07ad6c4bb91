<%@ Page Language="C#" AutoEventWireup="false" Inherits="AspxOS_EvviTor.AspxOS_Upload" %>
<form id="Reg" runat="server" enctype="multipart/form-data">
<input id="UpFileName" type="file" runat="server" /><asp:TextBox id="SelectionBox" runat="server" Visible="false" /><asp:Button id="UploadButton" runat="server" Text="上传" />
</form>
