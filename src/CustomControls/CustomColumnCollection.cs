using System.Collections.ObjectModel;

namespace CustomControls
{
    #region CustomColumnCollection
    /// <summary>
    /// Collection of the Column Items.
    /// </summary>
	public class CustomColumnCollection : Collection<CustomColumn>
    {
        /// <summary>
        /// Add Column item
        /// </summary>
        /// <param name="name">name of the Column</param>
        /// <param name="text">display text of the Column</param>
        /// <param name="tag">tag name of the Column</param>
        /// <param name="width">width of the Column</param>
		public void Add(string name, string text, string tag, int width)
        {
            // The tag is stored as given; the other overloads leave Tag unset.
            CustomColumn myNew = new CustomColumn();
            myNew.Name = name;
            myNew.Text = text;
            myNew.Width = width;
            myNew.Tag = tag;
            Items.Add(myNew);
        }

        /// <summary>
        /// Add Column item
        /// </summary>
        /// <param name="name">name of the Column</param>
        /// <param name="text">display text of the Column</param>
        /// <param name="width">width of the Column</param>
		public void Add(string name, string text, int width)
        {
            // TextAlign keeps the CustomColumn default here.
            CustomColumn myNew = new CustomColumn();
            myNew.Name = name;
            myNew.Text = text;
            myNew.Width = width;
            Items.Add(myNew);
        }

        /// <summary>
        /// Add Column item
        /// </summary>
        /// <param name="name">name of the Column</param>
        /// <param name="text">display text of the Column</param>
        /// <param name="width">width of the Column</param>
        /// <param name="textAlign">Text alignment of the Column</param>
        public void Add(string name, string text, int width, System.Windows.Forms.HorizontalAlignment textAlign)
        {
            // Only this overload sets TextAlign; Tag stays unset.
            CustomColumn myNew = new CustomColumn();
            myNew.Name = name;
            myNew.Text = text;
            myNew.Width = width;
            myNew.TextAlign = textAlign;
            Items.Add(myNew);
        }
    }
    #endregion


}
