using System.Collections.Generic;
using ZalsaTia.Models;

namespace ZalsaTia.UI.OptionSelector
{
  /// <summary>
  /// Carries the choices, the title, and the callback for an option picker; the callback gets the
  /// chosen item.
  /// </summary>
  public class OptionSelectorData
  {
    /// <summary>
    /// Options
    /// </summary>
    public IList<LabelValueItem> Options { get; set; }

    /// <summary>
    /// Title
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// callback to be notified when a selection is made
    /// </summary>
    public System.Action<LabelValueItem> NotificationCallback { get; set; }
  }
}
