<%@ Application Inherits="Sample145862.MvcApplication" %>
