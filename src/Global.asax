<%@ Application Language="C#" Inherits="EKStestelev.Global" %>
