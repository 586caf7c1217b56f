<%@ Page Title="Kontakt" Language="C#" MasterPageFile="~/Site.Master" Inherits="EKStestelev.Contact" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1>Kontakt oss</h1>
    <address>
        EKS skole<br />
        Skoleveien 1, 0150 Oslo<br />
        Telefon: 22 00 00 00<br />
        E-post: <a href="mailto:post@eks.example">post@eks.example</a>
    </address>
</asp:Content>
