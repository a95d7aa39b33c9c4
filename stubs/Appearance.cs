// Stand-in for Infragistics.Win: Appearance, ValueListItem and the two style enums that ConfigHost's form sets.
// Infragistics is served by no package registry; only the members the form uses are here.
namespace Infragistics.Win
{
    /// <summary>
    /// Stand-in for Infragistics' Appearance: the form only creates one and hands it to an option set.
    /// </summary>
    public class Appearance
    {
    }

    /// <summary>
    /// Stand-in for Infragistics' ValueListItem: a value with the text shown for it.
    /// </summary>
    public class ValueListItem
    {
        public object DataValue { get; set; }

        public string DisplayText { get; set; }
    }

    /// <summary>
    /// Stand-in for Infragistics' EmbeddableElementDisplayStyle.
    /// </summary>
    public enum EmbeddableElementDisplayStyle
    {
        Standard
    }

    /// <summary>
    /// Stand-in for Infragistics' UIElementBorderStyle.
    /// </summary>
    public enum UIElementBorderStyle
    {
        Solid
    }
}
