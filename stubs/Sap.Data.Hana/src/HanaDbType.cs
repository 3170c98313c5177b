// Stand-in for Sap.Data.Hana.HanaDbType: the HANA column types a parameter can be given (linq2db
// sets them); the values are those of SAP's client.
namespace Sap.Data.Hana
{
    public enum HanaDbType
    {
        AlphaNum = 1,
        BigInt = 2,
        Blob = 3,
        Boolean = 4,
        Clob = 5,
        Date = 6,
        Decimal = 7,
        Double = 8,
        Integer = 9,
        NClob = 10,
        NVarChar = 11,
        Real = 12,
        SecondDate = 13,
        ShortText = 14,
        SmallDecimal = 15,
        SmallInt = 16,
        Text = 17,
        Time = 18,
        TimeStamp = 19,
        TinyInt = 20,
        VarBinary = 21,
        VarChar = 22,
        TableType = 23
    }
}
