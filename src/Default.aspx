<%@ Page Title="Hjem" Language="C#" MasterPageFile="~/Site.Master" Inherits="EKStestelev._Default" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1>Velkommen til EKS</h1>
    <p>Her finner du elevene, klassene og fagene ved skolen.</p>
    <p><a runat="server" href="~/About">Se elever og lærere</a></p>
</asp:Content>
