/*
 * Syncfusion grid column that loads a UI view and marks its cell type as "Inventory".
 */
using System.Reflection;
using CT = Syncfusion.SfDataGrid.XForms;
using System.Linq;
using Syncfusion.SfDataGrid.XForms;

namespace ZendaDex.Core.Controls
{
    public class InventoryGridColumn : GridColumn
    {
        public InventoryGridColumn()
        {
            this.LoadUIView = true;
            // CellType is written through reflection on the base GridColumn. If no property has
            // that name, info is null and SetValue throws.
            PropertyInfo info = typeof(CT.GridColumn).GetRuntimeProperties().FirstOrDefault(property => property.Name == "CellType");
            info.SetValue(this, "Inventory");
        }

    }
}
