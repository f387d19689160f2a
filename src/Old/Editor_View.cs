// What the editor's list elements show; CSEditorContainer cycles through the four values in this order.
public enum Editor_View
{
    ID = 0,
    NAME,
    MODEL,
    ICON,
}
