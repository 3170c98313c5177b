/*
 * Constant codes for Safra CNAB 400 payment files: file type labels, person and company
 * registration type codes, an operation code, the supplier service code and label, and document
 * type abbreviations. The classes hold only constants and share no state.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400
{
    public class TipoArquivoSafraPagamentosCnb400
    {
        public const string Retorno = @"RETORNO";
        public const string Remessa = @"REMESSA";        
    }

    public class TipoDeInscricaoEmpresaSafra400
    {
        public const int CNPJ = 1;
        public const int CPF = 2;
        /// <summary>
        /// The supplier codes reverse the company codes, so CNPJFornecedor equals CPF (2) and
        /// CPFForncedor equals CNPJ (1). Pick the class member that matches the record being
        /// written.
        /// </summary>
        public const int CNPJFornecedor = 2;
        public const int CPFForncedor = 1;
        public const string FISICA = @"F";
        public const string JURIDICA = @"J";
    }

    public class CodigosOperacoes
    {
        public const string CodigoC = "C";
    }

    public class TipoDeServicoSafraCnb400
    {
        public const string CodigoServicoFornecedor = "11";
        public const string IdentServicoFornecedor = "PAGTOS FORNECED";
    }

    public class TipoDocumentoCnb400
    {
        public const string Dup = "DUP";   //Duplicata
        public const string Nf = "NF";    //Nota fiscal/fatura
        public const string Rec = "REC";    //Recibo (aluguéis)
        public const string Nff = "NFF";    //Nota fiscal de serviço (mensalidade escolar)
        public const string Blq = "BLQ";    //Boleto - carne (mensalidade escolar)
        public const string Out = "OUT";    //Outros
        public const string Np = "NP";     //Nota promissória
        public const string Pix = "PIX";
    }
}
