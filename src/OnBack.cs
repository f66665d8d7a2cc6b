/// <summary>
/// Anything that BackButton's stack can close with the back key.
/// </summary>
public interface OnBack
{
    void OnBack();
}
