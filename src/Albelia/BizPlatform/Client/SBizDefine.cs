/*
 * Defines a product-list delegate that takes a Hashtable by reference, and ECacheMode, whose False
 * is 0 and True is 1.
 */
using System;

using quaveTia.Common;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Client
{
    public delegate void GetProductListEvent(ref System.Collections.Hashtable AProducts);

    public enum ECacheMode 
    { 
        False = default(System.Int32), 
        True = 1 
    };
}
