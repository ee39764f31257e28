using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using RalmeRel.Common;

namespace RalmeRel
{
    // The markup of CityListControl.xaml: the managed cities, the floating copy of a dragged row
    // and, in sort mode, the area that takes the drag.
    public partial class CityListControl
    {
        internal ListBox CityList;
        internal Grid SelectedItem;

        private void InitializeComponent()
        {
            CityList = new ListBox()
            {
                Name = "CityList",
                ItemTemplate = new DataTemplate(() => new StackPanel()
                {
                    Children =
                    {
                        Markup.Text("Name", "City.Name"),
                        Markup.Text("Province", "City.SecondaryTitle"),
                        new Button() { Name = "DeleteButton", Content = "删除" }.Bind(UIElement.VisibilityProperty, "DeleteVisibility").Bind(Button.CommandProperty, "Delete")
                    }
                }.Bind(UIElement.OpacityProperty, "City.Opacity"))
            }.Bind(ItemsControl.ItemsSourceProperty, "CityWeathers");

            SelectedItem = new Grid() { Name = "SelectedItem", Visibility = Visibility.Collapsed, Children = { Markup.Text("Name", "City.Name") } };

            var dragArea = new Rectangle() { Name = "DragArea" }.Bind(UIElement.VisibilityProperty, "SortVisibility");
            dragArea.MouseLeftButtonDown += Rectangle_MouseLeftButtonDown;
            dragArea.MouseMove += Rectangle_MouseMove;
            dragArea.MouseLeftButtonUp += Rectangle_MouseLeftButtonUp;
            dragArea.MouseLeave += Rectangle_MouseLeave;

            Content = new Grid() { Children = { CityList, SelectedItem, dragArea } };
        }
    }
}
