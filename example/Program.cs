using System;
using System.Windows.Forms;
using ZenviZo.Hierarchy;

/// <summary>
/// The host's part: a form holding a docked HierarchyWin that loads the data file named on the
/// command line (sample.xml beside the program when none is named).
/// </summary>
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string file = args.Length > 0 ? args[0] : System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.xml");
        Form form = new Form();
        form.Text = "Hierarchy example";
        form.Size = new System.Drawing.Size(900, 600);
        HierarchyWin chart = new HierarchyWin();
        chart.Dock = DockStyle.Fill;
        form.Controls.Add(chart);
        string error = chart.GetData().LoadFromXmlFile(file);
        if (error.Length != 0)
            Console.Error.WriteLine(error);
        Application.Run(form);
    }
}
