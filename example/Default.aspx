<%@ Page Language="C#" %>
<%@ Register TagPrefix="vc" Namespace="Velrolor.Components" Assembly="Velrolor.Components" %>
<script runat="server">
	void PanelEx1_Roll(object sender, EventArgs e)
	{
		Label1.Text = "Roll: " + PanelEx1.Height;
	}
</script>
<html>
<body>
	<form id="Form1" runat="server">
		<vc:PanelEx id="PanelEx1" runat="server" Title="PanelEx" RollEnabled="true" Text="Hello" OnRoll="PanelEx1_Roll" />
		<table id="Table2"><tr><td>Table2</td></tr></table>
		<asp:Label id="Label1" runat="server" />
		<asp:Button id="Button1" runat="server" Text="Post back" />
	</form>
</body>
</html>
