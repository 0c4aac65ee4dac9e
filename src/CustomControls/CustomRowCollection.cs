using System.Collections.ObjectModel;
using System.Drawing;

namespace CustomControls
{
    #region CustomRowCollection
    /// <summary>
    /// Collection of the Row Items.
    /// </summary>
    public class CustomRowCollection : Collection<CustomRow>
    {
        /// <summary>
        /// Add Row
        /// </summary>
        /// <param name="name">Name of the Row</param>
        public void Add(string name)
        {
            CustomRow myNew = new CustomRow();
            myNew.Name = name;
            // Repeats the White default the constructor already sets; ChangedRowColor stays at the
            // constructor's Moccasin.
            myNew.DefaultRowColor = Color.White;
            Items.Add(myNew);
        }

        /// <summary>
        /// Add Row
        /// </summary>
        /// <param name="name">Name of the Row</param>
        /// <param name="rowColor">Color of the row </param>
        /// <param name="changedColor">Color of the changed item</param>
        public void Add(string name, Color rowColor, Color changedColor)
        {
            CustomRow myNew = new CustomRow();
            myNew.Name = name;
            // Both colors passed here replace the constructor defaults of White and Moccasin.
            myNew.DefaultRowColor = rowColor;
            myNew.ChangedRowColor = changedColor;
            Items.Add(myNew);
        }
    }
    #endregion


}
