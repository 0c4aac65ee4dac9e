namespace CustomControls
{
    #region EditMode
    /// <summary>
    /// How a cell of the <see cref="PropertiesControlView"/> is edited when clicked.
    /// </summary>
    public enum EditMode
    {
        ReadOnly,
        TextBox,
        Dropdown,
        OpenFileDialog,
        SaveFileDialog
    }
    #endregion
}
