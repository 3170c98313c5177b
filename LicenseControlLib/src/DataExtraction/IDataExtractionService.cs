/*
 * Contract returning fiscal identifiers as a list of strings.
 */
namespace LicenseControlLib.DataExtraction
{
    public interface IDataExtractionService
    {
        List<string> GetFiscalIds();
    }
}
