/*
 * Extends the product catalog contract with a yes-or-no check for a brand ID.
 */
using System;

namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface IProductCatalogServiceV2 : IProductCatalogService
    {

        bool IsHasBrand(String ABrandID);
    }
}
