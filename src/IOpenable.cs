/// <summary>
/// Declares paired Open and Close calls, taking no arguments and returning nothing.
/// </summary>
public interface IOpenable {
    void Open ();
    void Close ();
}
