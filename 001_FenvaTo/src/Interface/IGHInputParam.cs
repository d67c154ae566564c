/*
 * Read-only view of an input: the linked component's Guid and its current value, which may be
 * null.
 */
using FenvaTo.Core.Base;
using System;

namespace FenvaTo.Interface
{
    public interface IGHInputParam 
    {
        Guid ComponentId { get; }

        object? Data { get; }
    }
}
