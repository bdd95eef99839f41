<%@ Application Inherits="ThumbsDbViewer.Global" %>
