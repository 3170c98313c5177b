// Stand-in for Sap.Data.Hana.HanaBulkCopyColumnMappingCollection: the column mappings of a HanaBulkCopy.
using System.Collections.Generic;

namespace Sap.Data.Hana
{
    public sealed class HanaBulkCopyColumnMappingCollection
    {
        internal List<HanaBulkCopyColumnMapping> Itens { get; } = new List<HanaBulkCopyColumnMapping>();

        public HanaBulkCopyColumnMapping Add(HanaBulkCopyColumnMapping bulkCopyColumnMapping)
        {
            Itens.Add(bulkCopyColumnMapping);
            return bulkCopyColumnMapping;
        }
    }
}
