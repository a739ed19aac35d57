<%@ WebHandler Language="C#" Class="WeldaVia.MessageHandler" %>
