using System;

/// <summary>
/// Listens to one kind of game event from Start until it is destroyed.
/// </summary>
public abstract class SimpleHandler<T> : EasyMonoBehaviour where T : EventArgs
{
    public abstract void OnEvent(T e);

    public virtual void Start()
    {
        AddListener<T>(Handle);
    }

    protected virtual void OnDestroy()
    {
        RemoveListener<T>(Handle);
    }

    void Handle(EventArgs e)
    {
        OnEvent((T)e);
    }
}
