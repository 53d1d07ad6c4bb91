<%@ Application Inherits="TeldeLix.Global" %>
