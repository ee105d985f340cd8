/*
 * Describes a view that raises Loaded and carries settable Completed and IsAutoSized flags.
 */
using System;
using Rank.Gardevex.Application.Core.Caching;

namespace Rank.Gardevex.Application.Core.Support
{
    public interface IAutoSizeView
    {
        event EventHandler Loaded;
        bool Completed { get; set; }
        bool IsAutoSized { get; set; }
    }
    
}
