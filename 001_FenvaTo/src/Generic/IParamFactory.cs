/*
 * Contract for a factory that builds an HDParamBase from an object in a Grasshopper document and
 * reports which types it can build.
 */
using Grasshopper.Kernel;
using FenvaTo.Core.Base;
using System;

namespace FenvaTo.Generic
{
    public interface IParamFactory
    {
        HDParamBase CreateParam(object param, GH_Document doc);
        bool SupportsType(System.Type paramType);
    }
}
