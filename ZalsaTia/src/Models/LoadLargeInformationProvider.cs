using System;

namespace ZalsaTia.Models
{
    /// <summary>
    /// A delegate to obtain a large text information.
    /// </summary>
    public delegate void LoadLargeInformationProvider(Action<string> onSuccessCallback);
}
