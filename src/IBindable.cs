using UnityEngine;

/// <summary>
/// Events reached by name: target names one of the implementer's events.
/// </summary>
public interface IBindable
{
    void Bind(string target, UAction action);
    void Unbind(string target, UAction action);
    void UnbindAll(string target);
}
