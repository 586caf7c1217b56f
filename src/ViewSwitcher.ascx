<%@ Control Language="C#" Inherits="EKStestelev.ViewSwitcher" %>
<div id="viewSwitcher">
    <%: CurrentView %> visning | <a href="<%: SwitchUrl %>">Bytt til <%: AlternateView %></a>
</div>
