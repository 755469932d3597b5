/// <summary>
/// Inherits all of ShowHideView unchanged, under a separate component type name.
/// </summary>
public class ShowHideDirectView : ShowHideView
{
}
