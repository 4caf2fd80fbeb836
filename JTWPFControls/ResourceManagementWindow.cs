using System.Data;
using System.Windows;
using System.Windows.Controls;
using JTDBConn;
using ResourceManagement;

// The WPF windows of the JT parts. cJTEvent's resource management event opens this one on its
// connection: it lists the work orders that ResourceManagementController reads.
namespace JTWPFControls
{
    public class ResourceManagementWindow : Window
    {
        private ResourceManagementController controller = new ResourceManagementController();

        public ResourceManagementWindow(cDBConn activeConnection)
        {
            controller.SetActiveDBConnection(activeConnection);
            DataGrid grid = new DataGrid();
            grid.IsReadOnly = true;
            // GetDTWorkOrders has shown its error already when it returns null; the grid stays empty.
            DataTable workorders = controller.GetDTWorkOrders();
            if (workorders != null)
            {
                grid.ItemsSource = workorders.DefaultView;
            }
            Content = grid;
        }
    }
}
