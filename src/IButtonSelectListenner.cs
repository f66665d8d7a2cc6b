/// <summary>
/// A button that reports its selection to an IOnButtonSelected.
/// </summary>
public interface IButtonSelectListenner
{
}
