using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ValvaTo
{
    /// <summary>
    /// Base of the bindable models: raises PropertyChanged for the property named, or the caller.
    /// </summary>
    public class NotifyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
