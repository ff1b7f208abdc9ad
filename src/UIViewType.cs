/// <summary>
/// The runner's menu views a GUI button can belong to (GuiEvents keeps a list of them; no view is
/// named in the code).
/// </summary>
public enum UIViewType
{
}
