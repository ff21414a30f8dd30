<%@ Page Language="C#" %>
<%@ Register Assembly="ZenviZo.Hierarchy" Namespace="ZenviZo.Hierarchy" TagPrefix="hc" %>
<script runat="server">
    void LoadData(object sender, EventArgs e)
    {
        Chart.hpcData.LoadFromXmlFile(Server.MapPath("~/sample.xml"));
    }

    void NodeClicked(object sender, HierarchyEventArgs e)
    {
        Clicked.Text = "Clicked: " + e.Node.Name;
    }

    void NodeToggled(object sender, HierarchyEventArgs e)
    {
        Clicked.Text = "Expanded or collapsed: " + e.Node.Name;
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Hierarchy web example</title></head>
<body>
    <form id="form1" runat="server">
        <hc:HierarchyWeb ID="Chart" runat="server" Width="800px" Height="500px"
            hpTitleText="Hierarchy web example" hpDrillDownMode="PostBack" hpShowContextMenu="true"
            OnheHierarchyData="LoadData" OnheNodeClick="NodeClicked" OnheNodeExpandCollapse="NodeToggled" />
        <p><asp:Label ID="Clicked" runat="server" /></p>
    </form>
</body>
</html>
