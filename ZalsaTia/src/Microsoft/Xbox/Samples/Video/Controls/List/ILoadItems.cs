/*
 * Paged item source contract: callers ask for a window by start and size, and get results or
 * errors through callbacks.
 */
using System;
using Microsoft.Xbox.Samples.Video.Common;

namespace Microsoft.Xbox.Samples.Video.Controls.List
{
    public interface ILoadItems : IDoNotRegister
    {
        int ItemsToLoadPerRequest { get; }
        void LoadItems(int start, int size, Action<object, bool> onResult, Action<object> onError);
    }
}
