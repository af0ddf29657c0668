/// <summary>
/// Popup's duration defaults to 0 only when called through this interface type.
/// </summary>
public interface IPopable {
    void Popup (float duration = 0);
    void Popdown ();
}
