/*
 * Event data for a failed item load, holding the start index, size and error object.
 */
using System;

namespace Microsoft.Xbox.Samples.Video.Controls.List
{
  public class ItemsLoadingErrorEventArgs : EventArgs
  {
    public int start;
    public int size;
    public object error;

    public ItemsLoadingErrorEventArgs(int start, int size, object error)
    {
      this.start = start;
      this.size = size;
      this.error = error;
    }
  }
}
