<%@ Application Codebehind="Global.asax.cs" Inherits="Example.MvcApplication" Language="C#" %>
