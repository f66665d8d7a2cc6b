/// <summary>
/// Receiver for selections: OnSelected is passed the selected IButtonSelectListenner itself.
/// </summary>
public interface IOnButtonSelected
{
    void OnSelected(IButtonSelectListenner obj);
}
