using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using RalmeRel.Common;

namespace RalmeRel.Views.Weather
{
    // The markup of CityManage.xaml: the managed list, and the adding of a city from the hot
    // cities, the area tree or the search box.
    public partial class CityManage
    {
        internal Pivot Pivot;
        internal TextBox textBox;
        internal StackPanel AreaList;
        internal ListBox HotCities;
        internal StackPanel MainSelector;
        internal ListBox ProvinceList;
        internal StackPanel SecoundarySelector;
        internal ListBox AreaPath;
        internal ListBox SubAreaList;
        internal StackPanel SearchList;
        internal ListBox SearchResult;

        private void InitializeComponent()
        {
            textBox = new TextBox() { Name = "textBox" };
            textBox.TextChanged += textBox_TextChanged;
            HotCities = new ListBox() { Name = "HotCities", DisplayMemberPath = "Name" };
            HotCities.Tap += HotCities_Tap;
            ProvinceList = new ListBox() { Name = "ProvinceList", DisplayMemberPath = "Name" };
            ProvinceList.Tap += ProvinceList_Tap;
            MainSelector = new StackPanel() { Name = "MainSelector", Children = { ProvinceList } };
            AreaPath = new ListBox() { Name = "AreaPath", DisplayMemberPath = "Name" };
            AreaPath.SelectionChanged += Area_SelectionChanged;
            SubAreaList = new ListBox() { Name = "SubAreaList", DisplayMemberPath = "Name" };
            SubAreaList.SelectionChanged += Area_SelectionChanged;
            SecoundarySelector = new StackPanel() { Name = "SecoundarySelector", Visibility = Visibility.Collapsed, Children = { AreaPath, SubAreaList } };
            AreaList = new StackPanel() { Name = "AreaList", Children = { HotCities, MainSelector, SecoundarySelector } };
            SearchResult = new ListBox() { Name = "SearchResult", DisplayMemberPath = "Name" };
            SearchResult.Tap += SearchResult_Tap;
            SearchList = new StackPanel() { Name = "SearchList", Visibility = Visibility.Collapsed, Children = { SearchResult } };

            Pivot = new Pivot()
            {
                Name = "Pivot",
                Title = "城市管理",
                Items =
                {
                    new PivotItem() { Header = "我的城市", Content = new CityListControl() },
                    new PivotItem() { Header = "添加城市", Content = new StackPanel() { Children = { textBox, AreaList, SearchList } } }
                }
            };
            Pivot.SelectionChanged += Pivot_SelectionChanged;
            Content = Pivot;

            // The normal bar is 0-2; 3 ends delete and sort mode.
            ApplicationBar = new ApplicationBar()
            {
                Buttons =
                {
                    Markup.Button("删除", ApplicationBarIconButton_Click),
                    Markup.Button("添加", ApplicationBarIconButton_Click_2),
                    Markup.Button("排序", ApplicationBarIconButton_Click_3),
                    Markup.Button("完成", ApplicationBarIconButton_Click_1)
                }
            };
            Loaded += PhoneApplicationPage_Loaded;
        }
    }
}
