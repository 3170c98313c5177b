/*
 * Carries one partner's registration fields as strings, with no behaviour, table mapping or
 * validation of its own; numeric values such as CEP and phone stay text too.
 */
namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais
{
    /// <summary>
    /// A partner's registration data as the credit bureau's file takes it: plain text, without
    /// accents or punctuation.
    /// </summary>
    public class CadastroParceiro
    {
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        /// <summary>
        /// Either a CPF or a CNPJ goes here; TipoDeInscricao is a separate string and is not
        /// derived from it in this class.
        /// </summary>
        public string CpfCnpj { get; set; }
        public string TipoDeInscricao { get; set; }
        public string InscricaoEstadual { get; set; }
        public string TipoDeEndereco { get; set; }
        public string Endereco { get; set; }
        public string NumeroDoEndereco { get; set; }
        public string ComplementoDoEndereco { get; set; }
        public string BairroDoFavorecido { get; set; }
        public string Cidade { get; set; }
        public string Uf { get; set; }
        public string Cep { get; set; }
        public string Ddd { get; set; }
        public string Telefone { get; set; }
        public string EnderecoDeEmail { get; set; }
    }
}
