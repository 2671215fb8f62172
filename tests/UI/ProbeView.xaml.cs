using System.Collections.Generic;
using ZalsaTia.UI;

namespace Tests.UI
{
    /// <summary>
    /// A page of the tests; its view model (found by the app's naming convention) logs what the
    /// navigation service does to it.
    /// </summary>
    public partial class ProbeView
    {
        public ProbeView()
        {
            InitializeComponent();
        }
    }

    public class ProbeViewModel : AlnebexCoreViewModel
    {
        public static readonly List<string> Log = new List<string>();

        public override void OnDataSet()
        {
            Log.Add("data " + Data);
            base.OnDataSet();
        }

        public override void OnNavigatedTo()
        {
            Log.Add("to " + Data);
        }

        public override void OnNavigatedFrom()
        {
            Log.Add("from " + Data);
        }

        public override void DisposeModel()
        {
            Log.Add("dispose " + Data);
        }
    }
}
