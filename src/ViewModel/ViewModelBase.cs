namespace ValvaTo.ViewModel
{
    /// <summary>
    /// Base of the page and dialog view models.
    /// </summary>
    public abstract class ViewModelBase : NotifyObject
    {
    }
}
