using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Xunit;

namespace Tests.Xaml
{
    [CollectionDefinition("UI", DisableParallelization = true)]
    public class UICollection
    {
    }

    /// <summary>
    /// The host's UI stand-in and the XAML build step, on a page of this project.
    /// </summary>
    [Collection("UI")]
    public class XamlTests
    {
        [Fact]
        public void PageLoadsItsXamlWithNamesBindingsAndEvents()
        {
            var model = new Model { Title = "one" };
            var page = new TestPage { DataContext = model };

            Assert.Equal("one", page.Heading.Text);
            model.Title = "two";
            Assert.Equal("two", page.Heading.Text);
            Assert.Equal("Hello", page.Greeting.Text);
            Assert.Same(page.First, page.Tabs.SelectedItem);
            Assert.True(page.Go.RaiseGamePadButtonDown(GamePadButton.A));
            Assert.Equal(1, page.Clicks);
            Assert.Equal(1, model.Runs);
            Assert.True(VisualStateManager.GoToState(page, "Full", false));
            Assert.Equal("Full", VisualStateManager.GetCurrentState(page, "States"));
        }

        [Fact]
        public void MissingStaticResourceFailsTheLoad()
        {
            var error = Assert.Throws<XamlParseException>(() => XamlReader.Load(
                "<Grid xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'><TextBlock Text='{StaticResource Nowhere}'/></Grid>"));
            Assert.Contains("Nowhere", error.Message);
        }

        [Fact]
        public void DependencyPropertiesCallBackAndDataContextIsInherited()
        {
            var probe = new Probe();
            Assert.Equal(0, probe.GetValue(Probe.CountProperty));
            probe.SetValue(Probe.CountProperty, 2);
            probe.SetValue(Probe.CountProperty, 2);
            Assert.Equal(1, probe.Changes);

            var parent = new Grid { DataContext = "a" };
            parent.Children.Add(probe);
            object seen = null;
            probe.DataContextChanged += (s, e) => seen = e.NewValue;
            Assert.Equal("a", probe.DataContext);
            parent.DataContext = "b";
            Assert.Equal("b", seen);
            probe.DataContext = "own";
            parent.DataContext = "c";
            Assert.Equal("own", probe.DataContext);
        }

        [Fact]
        public void TimersTickWhenTheDispatcherRuns()
        {
            int ticks = 0;
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(20) };
            timer.Tick += (s, e) =>
            {
                if (++ticks == 3)
                {
                    timer.Stop();
                }
            };
            timer.Start();
            Dispatcher.Current.BeginInvoke(() => ticks += 10);

            Assert.Equal(0, ticks);
            Assert.True(Dispatcher.Current.RunUntil(() => ticks == 13, TimeSpan.FromSeconds(10)));
        }

        private class Model : ObservableObject
        {
            private string title;

            public string Title
            {
                get { return title; }
                set { Set(ref title, value); }
            }

            public int Runs { get; private set; }

            public RelayCommand GoCommand
            {
                get { return new RelayCommand(() => Runs++); }
            }
        }

        private class Probe : FrameworkElement
        {
            public static readonly DependencyProperty CountProperty = DependencyProperty.Register(
                "Count", typeof(int), typeof(Probe), new PropertyMetadata((d, e) => ((Probe)d).Changes++));

            public int Changes { get; private set; }
        }
    }
}
