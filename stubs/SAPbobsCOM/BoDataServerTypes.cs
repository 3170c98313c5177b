// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served).
namespace SAPbobsCOM
{
    public enum BoDataServerTypes
    {
        dst_MSSQL2008,
        dst_MSSQL2012,
        dst_MSSQL2014,
        dst_MSSQL2016,
        dst_MSSQL2017,
        dst_MSSQL2019,
        dst_MSSQL2022,
        dst_HANADB,
    }
}
