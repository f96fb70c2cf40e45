// Stand-in for the maker's NetPowerHelpers library (not served by any registry): the MVVM base class.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace NetPowerHelpers.Mvvm
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Closes the view's window with this dialog result; set by <see cref="Loaded"/>.
        /// </summary>
        public Action<bool> CloseAction { get; set; }

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Hooked to the view's Loaded event; points CloseAction at the window that holds the view.
        /// </summary>
        public virtual void Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is DependencyObject element && Window.GetWindow(element) is Window window)
            {
                CloseAction = result => window.DialogResult = result;
            }
        }
    }
}
