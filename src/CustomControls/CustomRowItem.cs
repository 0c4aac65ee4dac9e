using System;

namespace CustomControls
{
    #region CustomRowItem
    /// <summary>
    /// Row Item contains the Row properties 
    /// </summary>
    public class CustomRowItem
    {
        private string _text = "";
        private object src;
        private string[] _comboboxItems;

        /// <summary>
        /// bound object
        /// </summary>
        public object BindObject
        {
            get { return src; }
            set { src = value; }
        }

        /// <summary>
        /// comparable mask to compare previous and current item
        /// </summary>
        public bool CompareItem{ get; set; }

        /// <summary>
        /// Object member name
        /// </summary>
        public string MemberName { get; set; }

        /// <summary>
        /// Item mode <see cref="EditMode"/>
        /// </summary>
        public EditMode Editable { get; set; }

        /// <summary>
        /// display only listbox items
        /// </summary>
        public bool ComboBoxListOnly { get; set; }

        /// <summary>
        /// Listbox items
        /// </summary>
        public string[] ComboBoxItems
        {
            get { return _comboboxItems; }
            set { _comboboxItems = value; }
        }

        /// <summary>
        /// Editing mode for the Combobox only
        /// </summary>
        public bool ComboBoxEditing { get; set; }

        /// <summary>
        /// Tag name
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// display text
        /// </summary>
        public string Text
        {
            get
            {
                // Binding applies only when both an object and a non-empty member name are set. A
                // null MemberName also passes this test, and GetProperty then throws.
                if (src != null && MemberName != "")
                {
                    System.Reflection.PropertyInfo mypropInfo = src.GetType().GetProperty(MemberName);
                    // Throws if the property does not exist on the runtime type; a null value
                    // shows as empty text.
                    return Convert.ToString(mypropInfo.GetValue(src, null));
                }
                else
                {
                    return _text;
                }
            }
            set
            {
                if (src != null && MemberName != "")
                {
                    System.Reflection.PropertyInfo mypropInfo = src.GetType().GetProperty(MemberName);
                    // Assigns a string, so the bound property must accept a string value or
                    // SetValue throws.
                    mypropInfo.SetValue(src, value, null);
                }
                else
                {
                    _text = value;
                }
            }
        }
    }
    #endregion
}
