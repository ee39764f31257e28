/*
 * Code-behind for a user control that only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalmeRel
{
    public partial class ActualWeatherControl : UserControl
    {
        public ActualWeatherControl()
        {
            InitializeComponent();
        }
    }
}
