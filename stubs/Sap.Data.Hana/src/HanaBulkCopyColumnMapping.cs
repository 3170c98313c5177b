// Stand-in for Sap.Data.Hana.HanaBulkCopyColumnMapping: a reader column and the table column it fills.
namespace Sap.Data.Hana
{
    public sealed class HanaBulkCopyColumnMapping
    {
        public HanaBulkCopyColumnMapping(int sourceOrdinal, string destinationColumn)
        {
            SourceOrdinal = sourceOrdinal;
            DestinationColumn = destinationColumn;
        }

        public int SourceOrdinal { get; }

        public string DestinationColumn { get; }
    }
}
