using System.Windows.Forms;

namespace CustomControls
{
    #region CustomColumn
    /// <summary>
    /// Column of the <see cref="PropertiesControlView"/>; a list view column header carries its
    /// name, text, width, tag and alignment.
    /// </summary>
    public class CustomColumn : ColumnHeader
    {
    }
    #endregion
}
