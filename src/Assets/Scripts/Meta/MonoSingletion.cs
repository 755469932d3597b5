/// <summary>
/// The 3x3 code's name for VeldaTix.Framework.MonoSingleton.
/// </summary>
public class MonoSingletion<T> : VeldaTix.Framework.MonoSingleton<T> where T : MonoSingletion<T>
{
}
