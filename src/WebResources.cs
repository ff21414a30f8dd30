using System.Web.UI;

[assembly: WebResource("ZenviZo.Hierarchy._WClientScript_.js", "text/javascript")]
[assembly: WebResource("ZenviZo.Hierarchy._WClientScript_.StyleSheet.css", "text/css")]
[assembly: WebResource("ZenviZo.Hierarchy._WClientScript_.ClientCallbackMenu.js", "text/javascript")]
[assembly: WebResource("ZenviZo.Hierarchy._WClientScript_.ClientCallbackMenuS.js", "text/javascript")]
[assembly: WebResource("ZenviZo.Hierarchy._WMouseRollClientScript_.mousewheel.js", "text/javascript")]
[assembly: WebResource("ZenviZo.Hierarchy._WMouseRollClientScript_.mouseroll.js", "text/javascript")]
