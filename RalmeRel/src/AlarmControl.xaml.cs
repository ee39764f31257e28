/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RalmeRel
{
    public partial class AlarmControl : UserControl
    {
        public AlarmControl()
        {
            InitializeComponent();
        }
    }
}
