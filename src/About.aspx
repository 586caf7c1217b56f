<%@ Page Title="Elever og lærere" Language="C#" MasterPageFile="~/Site.Master" Inherits="EKStestelev.About" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1>Elever og lærere</h1>
    <p>
        Etternavn: <asp:TextBox ID="SøkElever" runat="server" />
        <asp:Button ID="Button" runat="server" Text="Søk" OnClick="SøkElever_Click" />
    </p>
    <asp:GridView ID="GridView1" runat="server" />
    <p>
        Klasse: <asp:DropDownList ID="Liste" runat="server"><asp:ListItem>Alle klasser</asp:ListItem></asp:DropDownList>
        Fag: <asp:DropDownList ID="Liste1" runat="server"><asp:ListItem>Alle fag</asp:ListItem></asp:DropDownList>
        <asp:Button ID="btn" runat="server" Text="Filtrer" OnClick="btn_Click" />
    </p>
    <p>
        <asp:Button ID="Button1" runat="server" Text="Alle elever med fag" OnClick="Button1_Click" />
        <asp:Button ID="Antall" runat="server" Text="Antall elever per klasse" OnClick="Antall_Click" />
        <asp:Button ID="Fag" runat="server" Text="Lærere og fag" OnClick="Fag_Click" />
    </p>
    <asp:Label ID="lblerror" runat="server" />
    <asp:GridView ID="GridView2" runat="server" />
</asp:Content>
