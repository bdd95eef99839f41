<%@ Page Language="C#" AutoEventWireup="false" Inherits="ThumbsDbViewer.Thumbs" %>
<html>
<head><title>Thumbs.db Viewer</title></head>
<body>
<asp:PlaceHolder id="plcThumbs" runat="server" />
</body>
</html>
