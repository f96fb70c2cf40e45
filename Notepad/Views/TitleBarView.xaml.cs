/*
 * Title bar control that forwards its Loaded event to its view model's handler.
 */
using NetPowerHelpers.Mvvm;
using System.Windows.Controls;

namespace Notepad.Views
{
    public partial class TitleBarView : UserControl
    {
        public TitleBarView()
        {
            InitializeComponent();
            Loaded += ((ViewModelBase)DataContext).Loaded;
        }
    }
}
