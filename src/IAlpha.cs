/// <summary>
/// Implemented by things whose opacity is set from one float.
/// </summary>
public interface IAlpha {
    void SetAlpha (float alpha);
}
