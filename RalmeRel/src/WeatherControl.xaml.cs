/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalmeRel
{
    public partial class WeatherControl : UserControl
    {
        public WeatherControl()
        {
            InitializeComponent();
        }
    }
}
