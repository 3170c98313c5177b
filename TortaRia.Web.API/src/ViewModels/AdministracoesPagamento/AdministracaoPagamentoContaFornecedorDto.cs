/*
 * Holds a partner's bank account and Pix key as flat values. The account type and Pix key type are
 * plain ints and the bank code is a string, so no member checks that they agree.
 */
namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class AdministracaoPagamentoContaFornecedorDto
    {
        public string Parceiro { get; set; }
        public string ParceiroCodigo { get; set; }
        public int TipoDeConta { get; set; }
        public int TipoDeChavePix { get; set; }
        public string NomeBanco { get; set; }
        public string Agencia { get; set; }
        public string Conta { get; set; }
        public string CodigoBanco { get; set; }
        public string ChavePix { get; set; }

    }
}
