<%@ Application Codebehind="Global.asax.cs" Inherits="WELBEZA.WebAPI.WebApiApplication" Language="C#" %>
