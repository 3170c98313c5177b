/*
 * Plain data for a bank party, such as the Cedente referenced by AdministracaoCredito:
 * registration type and document, name, full address, contacts and identifiers. Every value except
 * TipoDeInscricao and EhEstrangeiro is a string, so document numbers and postal codes keep leading
 * zeros and formatting. Nothing here validates or normalises them.
 */
namespace MeldeVel.Infra.Arquivos.Bancos
{
    public class EntidadeBancaria : IEntidadeBancaria
    {
        public EnumTipoDeInscricaoGenerico TipoDeInscricao { get; set; }
        public string CnpjCpf { get; set; }
        public string CodigoCei { get; set; }
        public string TipoDeEndereco { get; set; }
        public string Nome { get; set; }
        public string Endereco { get; set; }
        public string NumeroDoEndereco { get; set; }
        public string ComplementoDoEndereco { get; set; }
        public string BairroDoFavorecido { get; set; }
        public string Cidade { get; set; }
        public string Cep { get; set; }
        public string Uf { get; set; }
        public string Pais { get; set; }
        public string EnderecoDeEmail { get; set; }
        public string Telefone { get; set; }
        public string Telefone2 { get; set; }
        public string Celular { get; set; }
        public bool EhEstrangeiro { get; set; }
        public string InscricaoEstadual { get; set; }
        public string IdCredenciamento { get; set; }
        public string CodigoDeRoteamentoDoBeneficiario { get; set; }
    }
}
