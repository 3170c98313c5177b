/*
 * Identifies one bank account, the type behind AdministracaoCredito.ContaCedente. It holds bank,
 * branch and account numbers with separate check-digit fields, plus Pix key data and international
 * IBAN and SWIFT fields. Numbers are strings, so leading zeros survive. Only TipoConta and
 * TipoChavePix are enums, and no field is checked against another.
 */
namespace MeldeVel.Infra.Arquivos.Bancos
{
    public class IdentificacaoDaContaCorrente : IIdentificacaoDaContaCorrente
    {
        public string CodigoDoBanco { get; set; }
        public string NumeroDaAgencia { get; set; }
        public string DigitoVerificadorDaAgencia { get; set; }
        public string NumeroDaConta { get; set; }
        public string DigitoVerificadorDaConta { get; set; }
        public string DigitoVerificadorDaAgenciaEConta { get; set; }
        public string ContaOperacao { get; set; }
        public string IdentificacaoClienteEmpresa { get; set; }
        public string IdentificacaoClienteBanco { get; set; }
        public TipoContaBancariaEnum TipoConta { get; set; }
        public TipoChavePixEnum TipoChavePix { get; set; }
        public string ChavePix { get; set; }
        public string Operacao { get; set; }
        public string IBAN { get; set; }
        public string CodigoSwiftContaParceiro { get; set; }
        public string CodigoSwiftContaEmpresa { get; set; }
        public string BancoNome { get; set; }
        public string CodigoDoPais { get; set; }
    }
}
