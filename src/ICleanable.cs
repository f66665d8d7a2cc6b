/// <summary>
/// A contract with a single parameterless Clean method that implementers must provide.
/// </summary>
public interface ICleanable
{
    void Clean();
}
