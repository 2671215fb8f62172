using System;

namespace ZalsaTia.Models
{
    /// <summary>
    /// A delegate to provide the startIndex, size, options and call back event action.
    /// <param name="onSuccessCallback">Gets called when the provider has successfully fulfilled the request for data.</param>
    /// </summary>
    public delegate void LoadPagedDataProvider(int startIndex, int size, LoadOptions options, Action<MediaModelCollection> onSuccessCallback);
}
