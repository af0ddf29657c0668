/// <summary>
/// Declares SetText, taking one string, and an argument-less Clear.
/// </summary>
public interface ITextable {
    void SetText (string message);
    void Clear ();
}
