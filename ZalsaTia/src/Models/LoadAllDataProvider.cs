/*
 * Delegate that hands a full media content list to its callback.
 */
using Microsoft.Xbox.Samples.Video.Models;
using System;
using System.Collections.Generic;

namespace ZalsaTia.Models
{
    public delegate void LoadAllDataProvider(Action<List<MediaContentModel>> onSuccessCallback);
}
