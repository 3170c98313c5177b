namespace TortaRia.Infra.Cobranca.Antigo.ReturnsOfBank
{
    /// <summary>
    /// Ocorrência de um retorno bancário (tabela ReturnBankOcurrence): os nomes das colunas que
    /// BankFieldOccr liga aos campos do layout do banco.
    /// </summary>
    public class ReturnBankOcurrence
    {
        public struct FieldsName
        {
            public static readonly string TypeCollect = "TypeCollect";
            public static readonly string TypeCollectPrev = "TypeCollectPrev";
            public static readonly string ValueRelease = "ValueRelease";
            public static readonly string ValueIOF = "ValueIOF";
            public static readonly string ValueTax = "ValueTax";
        }
    }
}
