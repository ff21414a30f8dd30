/*
 * Tests the design-time side of the chart controls: the drop-down integer and boolean editors, the
 * web control's property tab, the smart tag list and its setters, the licence provider, and what
 * the controls do on a design surface. EditorHost plays the property grid and its drop-down
 * service for the editors. InDesignContext runs an action with LicenseManager in design-time usage
 * and puts the previous context back afterwards. DesignSite gives a component a site in design
 * mode without a designer host.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Xunit;
using ZenviZo.Hierarchy;

public class DesignTimeTests
{
    /// <summary>
    /// Stands in for the property grid: the context of one property and the drop-down service, where
    /// User plays the user on the dropped control.
    /// </summary>
    sealed class EditorHost : ITypeDescriptorContext, IWindowsFormsEditorService
    {
        readonly object instance;
        readonly PropertyDescriptor property;
        /// <summary>
        /// Runs on the control passed to DropDownControl before that call returns, as the user
        /// would act while the drop-down is open; by default it does nothing.
        /// </summary>
        public Action<Control> User = c => { };
        public Control Dropped;

        public EditorHost(object instance, string name)
        {
            this.instance = instance;
            // With no instance there is no property, so Editor and Edit cannot be used; such a
            // host serves only as the service provider.
            this.property = instance == null ? null : TypeDescriptor.GetProperties(instance)[name];
        }

        public UITypeEditor Editor { get { return (UITypeEditor)property.GetEditor(typeof(UITypeEditor)); } }
        /// <summary>
        /// The host acts as both the context and the service provider.
        /// </summary>
        public object Edit(object value) { return Editor.EditValue(this, this, value); }
        public IContainer Container { get { return null; } }
        public object Instance { get { return instance; } }
        public PropertyDescriptor PropertyDescriptor { get { return property; } }
        public bool OnComponentChanging() { return true; }
        public void OnComponentChanged() { }
        /// <summary>
        /// Only the drop-down service is offered; any other request gets null.
        /// </summary>
        public object GetService(Type type) { return type == typeof(IWindowsFormsEditorService) ? this : null; }
        public void DropDownControl(Control control) { Dropped = control; User(control); }
        public void CloseDropDown() { }
        public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
    }

    /// <summary>
    /// Reports design-time usage, so LicenseManager reports design time while this context is
    /// current.
    /// </summary>
    sealed class DesignContext : LicenseContext
    {
        public override LicenseUsageMode UsageMode { get { return LicenseUsageMode.Designtime; } }
    }

    /// <summary>
    /// A site with no container or services whose DesignMode is true.
    /// </summary>
    sealed class DesignSite : ISite
    {
        public IComponent Component { get; set; }
        public IContainer Container { get { return null; } }
        public bool DesignMode { get { return true; } }
        public string Name { get; set; }
        public object GetService(Type type) { return null; }
    }

    /// <summary>
    /// HierarchyNode takes its engine by ref, so the engine goes through a local variable.
    /// </summary>
    static HierarchyNode NewNode()
    {
        ChartEngine engine = new ChartEngine(ChartMode.Win);
        return new HierarchyNode(ref engine);
    }

    /// <summary>
    /// Depth-first search for the first item with the label that has a descriptor; category rows
    /// have none, so a category with the same label is skipped.
    /// </summary>
    static GridItem FindItem(GridItem item, string label)
    {
        if (item.Label == label && item.PropertyDescriptor != null)
            return item;
        return item.GridItems.Cast<GridItem>().Select(child => FindItem(child, label)).FirstOrDefault(found => found != null);
    }

    static void InDesignContext(Action action)
    {
        // CurrentContext is global, so the old context is restored in finally even when the action
        // throws.
        LicenseContext old = LicenseManager.CurrentContext;
        LicenseManager.CurrentContext = new DesignContext();
        try { action(); }
        finally { LicenseManager.CurrentContext = old; }
    }

    [Fact]
    public void PropertyGridItemOfSettingsEditsThroughIntegerEditorWithinItsRange()
    {
        using (HierarchyWin chart = new HierarchyWin())
        using (PropertyGrid grid = new PropertyGrid())
        {
            grid.SelectedObject = chart.GetSettings();
            GridItem root = grid.SelectedGridItem;
            // Climbs from the selected item to the root so that the search covers every category.
            while (root.Parent != null)
                root = root.Parent;
            // The label shows the range that the editor's NumericUpDown must also use.
            GridItem item = FindItem(root, "Node_Highlight[0-50]");
            UITypeEditor editor = (UITypeEditor)item.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
            // The grid item itself serves as the descriptor context.
            ITypeDescriptorContext context = (ITypeDescriptorContext)item;
            Assert.IsType<IntegerEditor>(editor);
            Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(context));

            // The host has no instance and serves only as the service; sixty Up clicks go past the
            // maximum, so the value stops at 50.
            EditorHost host = new EditorHost(null, null);
            host.User = c => { for (int i = 0; i < 60; i++) ((NumericUpDown)c).UpButton(); };
            object edited = editor.EditValue(context, host, item.Value);
            NumericUpDown box = (NumericUpDown)host.Dropped;
            Assert.Equal(0m, box.Minimum);
            Assert.Equal(50m, box.Maximum);
            Assert.Equal(50, edited);
        }
    }

    [Fact]
    public void IntegerEditorEditsFloatPenWidthAsWholeNumber()
    {
        HierarchyBrush brush = new HierarchyBrush(Color.Red);
        // PenWidth is a float; the editor edits it as a whole number with a maximum of 5 and gives
        // back 3f for the text "3".
        EditorHost host = new EditorHost(brush, "PenWidth");
        host.User = c => c.Text = "3";
        object edited = host.Edit(brush.PenWidth);
        Assert.Equal(5m, ((NumericUpDown)host.Dropped).Maximum);
        Assert.Equal(3f, edited);
    }

    [Fact]
    public void IntegerEditorGivesOldValueBackWhenUntouchedOrWithoutService()
    {
        HierarchyNode node = NewNode();
        // The value is set to 300, above the range, and the box then shows 255.
        node.ControlTransparency = 300;
        EditorHost host = new EditorHost(node, "ControlTransparency");
        // Boxed once, so Assert.Same can tell whether the editor returned the very object it was
        // given.
        object old = node.ControlTransparency;
        Assert.Same(old, host.Edit(old));
        Assert.Equal(255m, ((NumericUpDown)host.Dropped).Value);
        // With a null provider, the editor returns the object it was given.
        Assert.Same(old, host.Editor.EditValue(host, null, old));
    }

    [Fact]
    public void BooleanEditorReturnsPickedEntry()
    {
        using (HierarchyWin chart = new HierarchyWin())
        {
            EditorHost host = new EditorHost(chart.GetSettings(), "ShowExpandCollapse");
            int shown = 0;
            // The list's height fits exactly its two entries (height / item height = 2), and the
            // user picks false.
            host.User = c => { ListBox list = (ListBox)c; shown = list.ClientSize.Height / list.ItemHeight; list.SelectedItem = false; };
            Assert.Equal(UITypeEditorEditStyle.DropDown, host.Editor.GetEditStyle(host));
            Assert.Equal(false, host.Edit(true));
            Assert.Equal(2, shown);
            // The entries are true, then false, as boxed booleans.
            Assert.Equal(new object[] { true, false }, ((ListBox)host.Dropped).Items.Cast<object>());
        }
    }

    [Fact]
    public void BooleanEditorKeepsValueWhenNothingPicked()
    {
        EditorHost host = new EditorHost(NewNode(), "ControlNode");
        // With nothing selected, the value passed in is kept.
        host.User = c => ((ListBox)c).SelectedIndex = -1;
        Assert.Equal(true, host.Edit(true));
    }

    [Fact]
    public void WebPropertyTabListsOnlyChartProperties()
    {
        // The tab class is read from HierarchyWeb's PropertyTabAttribute, as the grid would read
        // it.
        PropertyTabAttribute attribute = (PropertyTabAttribute)TypeDescriptor.GetAttributes(typeof(HierarchyWeb))[typeof(PropertyTabAttribute)];
        PropertyTab tab = (PropertyTab)Activator.CreateInstance(attribute.TabClasses[0]);
        HierarchyWeb web = new HierarchyWeb();
        // Only the chart properties appear; they are sorted ordinally so they can be compared.
        Assert.Equal(new[] { "hpAltText", "hpLoadingHtml", "hpTitleHeight", "hpTitleHtml", "hpTitleText", "hpZoomByMouse", "hpZoomMaximum", "hpZoomValue", "hpZoomVisible" },
            tab.GetProperties(web).Cast<PropertyDescriptor>().Select(p => p.Name).OrderBy(n => n, StringComparer.Ordinal));
        // An extra DefaultValue(true) filter is combined with the chart filter, leaving only the
        // two properties that match both.
        Assert.Equal(new[] { "hpZoomByMouse", "hpZoomVisible" },
            tab.GetProperties(web, new Attribute[] { new DefaultValueAttribute(true) }).Cast<PropertyDescriptor>().Select(p => p.Name).OrderBy(n => n, StringComparer.Ordinal));
    }

    [Fact]
    public void SmartTagDesignerGivesTheItemsTheListDeclares()
    {
        using (HierarchyWin chart = new HierarchyWin())
        {
            // A design-mode site is needed before the designer is created and initialized.
            chart.Site = new DesignSite { Component = chart, Name = "chart1" };
            ComponentDesigner designer = (ComponentDesigner)TypeDescriptor.CreateDesigner(chart, typeof(IDesigner));
            designer.Initialize(chart);
            DesignerActionList list = designer.ActionLists[0];
            Assert.IsType<HierarchyWinActionList>(list);
            Assert.Same(chart, list.Component);
            Assert.True(list.AutoShow);
            DesignerActionItem[] items = list.GetSortedActionItems().Cast<DesignerActionItem>().ToArray();
            // Display names in the order the list adds its items, headers included.
            Assert.Equal(new[] { "General", "BBB", "Dropline Collection", "Propose DropLine Settings", "Launch Editor", "CCC", "EEE" },
                items.Select(i => i.DisplayName));
            Assert.Equal(new[] { "AAA", "hpDataNodeCollection" }, items.OfType<DesignerActionPropertyItem>().Select(i => i.MemberName));
            Assert.Equal(new[] { "General", "Dropline Collection", "Launch Editor" }, items.OfType<DesignerActionHeaderItem>().Select(i => i.Category));
            DesignerActionMethodItem method = items.OfType<DesignerActionMethodItem>().Single();
            // The method item's member, category and description, in that order.
            Assert.Equal(new[] { "DDD", "Launch Editor", "FFF" }, new[] { method.MemberName, method.Category, method.Description });
            Assert.True(method.IncludeAsDesignerVerb);
            Assert.Equal("Launch Editor", items.OfType<DesignerActionTextItem>().Single(i => !(i is DesignerActionHeaderItem)).Category);
            // ActionLists builds a new list on each request.
            Assert.NotSame(list, designer.ActionLists[0]);
        }
    }

    [Fact]
    public void SmartTagSettersGoThroughTheControlsPropertiesByName()
    {
        using (HierarchyWin chart = new HierarchyWin())
        {
            // ActionListCreator builds the list for a component without going through a designer.
            HierarchyWinActionList list = (HierarchyWinActionList)new ActionListCreator<HierarchyWinActionList>().GetActionLists(chart)[0];
            // BackColor must reach the chart, while ForeColor is checked on the list itself.
            list.BackColor = Color.Red;
            list.ForeColor = Color.Green;
            Assert.Equal(Color.Red, chart.BackColor);
            Assert.Equal(Color.Green, list.ForeColor);
            // Setting a new collection through the list leaves the chart's nodes as they were.
            TreeNodeCollection nodes = list.hpDataNodeCollection;
            list.hpDataNodeCollection = new TreeView().Nodes;
            Assert.Same(nodes, chart.GetTreeNodes());
        }
    }

    [Fact]
    public void SmartTagListRefusesOtherComponents()
    {
        // The cast failure comes wrapped, so the inner exception is checked.
        Exception e = Record.Exception(() => new ActionListCreator<HierarchyWinActionList>().GetActionLists(new Button()));
        Assert.IsType<InvalidCastException>(e.InnerException);
    }

    [Fact]
    public void LicenceProviderRefusesEveryRequest()
    {
        License license;
        // Every request fails: no licence object comes back, and Validate throws with LicensedType
        // set to the type asked for.
        using (HierarchyWin chart = new HierarchyWin())
            Assert.False(LicenseManager.IsValid(typeof(HierarchyWin), chart, out license));
        Assert.Null(license);
        Assert.False(LicenseManager.IsValid(typeof(HierarchyWeb)));
        Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(HierarchyWin)));
        Assert.Equal(typeof(HierarchyWeb), Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(HierarchyWeb), new HierarchyWeb())).LicensedType);
        string message;
        // ValidateLicense passes its message out through the out parameter.
        Assert.False(ChartEngine.ValidateLicense(out message));
        Assert.Equal("License not found or invalid!", message);
    }

    [Fact]
    public void DesignTimeLoadWithoutLicenceClearsTheControl()
    {
        InDesignContext(() =>
        {
            using (Form form = new Form())
            {
                // The chart starts with child controls; showing the form in design-time usage
                // without a licence removes them all.
                HierarchyWin chart = new HierarchyWin();
                form.Controls.Add(chart);
                Assert.NotEmpty(chart.Controls);
                form.Show();
                Assert.Empty(chart.Controls);
            }
        });
    }

    [Fact]
    public void WebControlOnDesignSurfaceWritesItsTextOnlyOutsideDesignTimeUsage()
    {
        // Builds a new sited web control each time it is called and renders it into a string.
        Func<string> render = () =>
        {
            HierarchyWeb web = new HierarchyWeb();
            web.ID = "chart1";
            web.Site = new DesignSite { Component = web };
            StringWriter text = new StringWriter();
            web.RenderControl(new System.Web.UI.HtmlTextWriter(text));
            return text.ToString();
        };
        // Outside the design context, the rendered text carries an error naming the control's ID;
        // inside it, no "error" appears.
        Assert.Contains("There's an error with the Hierarchy web control named 'chart1'.", render());
        InDesignContext(() => Assert.DoesNotContain("error", render()));
    }
}
