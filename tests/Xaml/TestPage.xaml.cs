using System.Windows;

namespace Tests.Xaml
{
    public partial class TestPage
    {
        public TestPage()
        {
            InitializeComponent();
        }

        public int Clicks { get; private set; }

        private void OnGoClick(object sender, RoutedEventArgs e)
        {
            Clicks++;
        }
    }
}
