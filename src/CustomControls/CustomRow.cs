using System.Drawing;

namespace CustomControls
{
    #region CustomRow
    /// <summary>
    /// Row contains the Row Items
    /// </summary>
    public class CustomRow
    {
        /// <summary>
        /// Name of the Row
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Tag of the Row
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// Default Row color of the Row
        /// </summary>
        public Color DefaultRowColor { get; set; }

        /// <summary>
        /// Default Changed Row color of the Row
        /// </summary>
        public Color ChangedRowColor { get; set; }

        /// <summary>
        /// Created once and exposed read-only, so callers fill this same collection rather than
        /// replacing it.
        /// </summary>
        private CustomRowItemCollection _rowItems = new CustomRowItemCollection();
        /// <summary>
        /// Collection of the row items
        /// </summary>
        public CustomRowItemCollection Items
        {
            get { return _rowItems; }
        }

        /// <summary>
        /// Row Item construtor
        /// </summary>
        public CustomRow()
        {
            // White for an unchanged row, Moccasin once a compared item differs; both setters can
            // override them later.
            DefaultRowColor = Color.White;
            ChangedRowColor = Color.Moccasin;
        }

        /// <summary>
        /// Row Item construtor
        /// </summary>
        /// <param name="name">Name of the row</param>
        public CustomRow(string name)
        {
            Name = name;
            DefaultRowColor = Color.White;
            ChangedRowColor = Color.Moccasin;
        }
    }
    #endregion
}
