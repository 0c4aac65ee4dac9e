using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CustomControls
{
    #region CustomRowItemCollection
    /// <summary>
    /// Collection of the Row Item Items.
    /// </summary>
    public class CustomRowItemCollection : Collection<CustomRowItem>
    {
        /// <summary>
        /// Add Column item
        /// </summary>
        /// <param name="text">display text of the Column</param>
        public void Add(string text)
        {
            CustomRowItem myNew = new CustomRowItem();
            // An empty MemberName, together with a null BindObject, makes Text store the string
            // locally instead of going through reflection.
            myNew.MemberName = "";
            myNew.Text = text;
            myNew.BindObject = null;
            // A plain text cell is read-only and never takes part in change comparison.
            myNew.Editable = EditMode.ReadOnly;
            myNew.CompareItem = false;
            myNew.ComboBoxEditing = false;
            Items.Add(myNew);
        }

        /// <summary>
        /// Add Row Item to the collection
        /// </summary>
        /// <param name="BindingObject">Object that contains the item member to bind with</param>
        /// <param name="propertyName">Property Name of the object</param>
        /// <param name="EditModeType">Type of the edit. <see cref="EditMode"/></param>
        /// <param name="compareItem">Mask to compare previous item and current item</param>
        public void Add(object BindingObject, string propertyName, EditMode EditModeType, bool compareItem)
        {
            // Text on this item reads and writes the named property of BindingObject through
            // reflection, so propertyName must be a public property of that object's runtime type.
            CustomRowItem myNew = new CustomRowItem();
            myNew.BindObject = BindingObject;
            myNew.MemberName = propertyName;
            myNew.Editable = EditModeType;
            myNew.CompareItem = compareItem;
            // ComboBoxItems stays null here, so this item has no drop-down choices.
            Items.Add(myNew);
        }

        /// <summary>
        /// Add Row Item to the collection
        /// </summary>
        /// <param name="BindingObject">Object that contains the item member to bind with</param>
        /// <param name="propertyName">Property Name of the object</param>
        /// <param name="EditModeType">Type of the edit. <see cref="EditMode"/></param>
        /// <param name="compareItem">Mask to compare previous item and current item</param>
        /// <param name="ComboBoxItems">List of the items to display</param>
        /// <param name="ComboBoxListOnly">display list as the list box only</param>
        public void Add(object BindingObject, string propertyName, EditMode EditModeType, string[] ComboBoxItems, bool ComboBoxListOnly, bool compareItem)
        {
            CustomRowItem myNew = new CustomRowItem();
            myNew.BindObject = BindingObject;
            myNew.MemberName = propertyName;
            myNew.Editable = EditModeType;
            // The array is stored as given, not copied.
            myNew.ComboBoxItems = ComboBoxItems;
            myNew.ComboBoxListOnly = ComboBoxListOnly;
            myNew.CompareItem = compareItem;
            Items.Add(myNew);
        }

    }

    #endregion

}
