namespace medicine
{
    /// <summary>
    /// Search contract of the AutoCompleteTextBox: filter is the partial match while typing, enter
    /// the exact match when Enter is pressed.
    /// </summary>
    public interface filter
    {
        bool filter(string input);
        bool enter(string input);
    }
}
