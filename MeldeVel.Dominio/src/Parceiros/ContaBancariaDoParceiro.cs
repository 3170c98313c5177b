using System;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Parceiros
{
    /// <summary>
    /// This type has no table mapping. Account and branch numbers are normalised in their getters
    /// to the form "number-digit".
    /// </summary>
    public class ContaBancariaDoParceiro
    {
        public int Codigo { get; set; }
        public string CodigoDoParceiro { get; set; }
        public string CodigoDoBanco { get; set; }
        private string _numeroDaConta;
        public string NumeroDaConta
        {
            get
            {
                // If the stored number already contains a hyphen it is returned unchanged, so the
                // check digit is never appended twice. For example, "123-4" stays as is.
                var numeroContaComDigitoVerificador = _numeroDaConta?.Trim().Split('-');

                if (numeroContaComDigitoVerificador?.Length > 1)
                    return _numeroDaConta;

                // Otherwise the separate digit is appended: "1234" with digit "5" becomes
                // "1234-5". Leading and trailing spaces in the stored number are kept.
                if (!string.IsNullOrEmpty(DigitoVerificadoDaConta))
                {
                    return _numeroDaConta + "-" + DigitoVerificadoDaConta;
                }

                return _numeroDaConta;
            }
            set
            {
                _numeroDaConta = value;
            }
        }

        private string _nomeDaConta;
        public string NomeDaConta
        {
            get
            {
                // Each part appears only when it has a value. An account number made only of
                // zeros, such as "000", is treated as empty.
                var agencia = !string.IsNullOrEmpty(NumeroDaAgencia) ? $"/ Agência [{NumeroDaAgencia}] " : "";
                var conta = !string.IsNullOrEmpty(NumeroDaConta?.TrimStart('0')) ? $"/ Conta : {NumeroDaConta} " : "";
                var nome = !string.IsNullOrEmpty(_nomeDaConta) ? $"/ Nome : {_nomeDaConta} " : "";
                var chave = !string.IsNullOrEmpty(ChavePix) ? $" / Chave Pix : {ChavePix}" : "";
                // The Pix key type is always included, even when there is no Pix key.
                var tipoDaChave = $" / Tipo de Chave Pix : {TipoChavePix.GetDescription()}";

                return agencia + conta + nome + chave + tipoDaChave;
            }
            set => _nomeDaConta = value;
        }

        public string DigitoVerificadoDaConta { get; set; }

        private string _numeroDaAgencia;
        public string NumeroDaAgencia
        {
            get
            {
                // Follows the same rule as NumeroDaConta. A null agency with no digit returns
                // null.
                var numeroDaAgenciaComDigitoVerificador = _numeroDaAgencia?.Trim().Split('-');

                if (numeroDaAgenciaComDigitoVerificador?.Length > 1)
                    return _numeroDaAgencia;

                if (!string.IsNullOrEmpty(DigitoVerificadoDaAgencia))
                {
                    return _numeroDaAgencia + "-" + DigitoVerificadoDaAgencia;
                }

                return _numeroDaAgencia;
            }
            set
            {
                _numeroDaAgencia = value;
            }
        }

        public string DigitoVerificadoDaAgencia { get; set; }

        public bool ContaPadrao { get; set; }

        private int _tipoConta;
        public TipoContaBancariaEnum TipoConta
        {
            // A stored 0, meaning never set, is read as enum value 1.
            get => (TipoContaBancariaEnum)(_tipoConta == 0 ? 1 : _tipoConta);
            set => _tipoConta = (int)value;
        }

        public TipoChavePixEnum TipoChavePix { get; set; }
        public string ChavePix { get; set; }
        public string CodigoDeRoteamentoDoBeneficiario { get; set; }
        public string Operacao { get; set; }
        public string IBAN { get; set; }
    }

    /// <summary>
    /// Representa os dados da tabela CRD7
    /// </summary>
    [Table("CRD7")]
    public class DadosFiscaisDoParceiro
    {
        /// <summary>
        /// Codigo do parceiro de negocio
        /// </summary>
        [Column("CardCode", IsPrimaryKey = true)]
        public string CodigoDoParceiro { get; set; }
        /// <summary>
        /// Codigo do endereço aonde os dados fiscais estão em vinculados
        /// </summary>
        [Column("Address", IsPrimaryKey = true)]
        public string CodigoDoEndereco { get; set; }
        /// <summary>
        /// O codigo do tipo de endereco
        /// </summary>
        [Column("AddrType")]
        public string CodigoDoTipoDeEndereco { get; set; }
        /// <summary>
        /// O Tipo de endereco, referente ao CodigoDoTipoDeEndereco
        /// </summary>
        [NotColumn]
        public Dominio.TiposDeEndereco.TipoDeEnderecoEnum TipoDeEnderecoEnum
        {
            // The enum is derived from the stored code both ways, so setting the enum rewrites
            // CodigoDoTipoDeEndereco.
            get => TiposDeEndereco.TipoEnderecoExtension.ParaTipoEnderecoEnum(CodigoDoTipoDeEndereco);
            set => CodigoDoTipoDeEndereco = TiposDeEndereco.TipoEnderecoExtension.ParaTipoEnderecoString(value);
        }

        /// <summary>
        /// O CNPJ fiscal deste parceiro
        /// </summary>
        [Column("TaxId0")]
        public string Cnpj { get; set; }
        /// <summary>
        /// A inscrição estadual deste parceiro
        /// </summary>
        [Column("TaxId1")]
        public string InscricaoEstadual { get; set; }
        /// <summary>
        /// A Inscrição municipal do parceiro
        /// </summary>
        [Column("TaxId3")]
        public string InscricaoMunicipal { get; set; }
        /// <summary>
        /// O Cpf deste parceiro
        /// </summary>
        [Column("TaxId4")]
        public string Cpf { get; set; }
        /// <summary>
        /// O id estrangeiro
        /// </summary>
        [Column("TaxId5")]
        public string IdEstrangeiro { get; set; }
        /// <summary>
        /// Diz se esse parceiro é estrangeiro caso o IdEstrangeiro seja preenchido
        /// </summary>
        [NotColumn]
        public bool EhEstrangeiro => !string.IsNullOrEmpty(IdEstrangeiro?.Trim());
    }

    /// <summary>
    /// Representa os dados da tabela CRD1
    /// </summary>
    [Table("CRD1")]
    public class EnderecoDoParceiro
    {
        /// <summary>
        /// Codigo do parceiro de negocio
        /// </summary>
        [Column("CardCode", IsPrimaryKey = true)]
        public string CodigoDoParceiro { get; set; }
        /// <summary>
        /// O codigo do endereco
        /// </summary>
        [Column("Address")]
        public string CodigoDoEndereco { get; set; }
        /// <summary>
        /// Codigo do tipo endereco
        /// </summary>
        [Column("AdresType")]
        public string CodigoDoTipoDeEndereco { get; set; }
        /// <summary>
        /// O tipo do endereco basead no CodigoDoTipoDeEndereco
        /// </summary>
        [NotColumn]
        public Dominio.TiposDeEndereco.TipoDeEnderecoEnum TipoDeEnderecoEnum
        {
            get => TiposDeEndereco.TipoEnderecoExtension.ParaTipoEnderecoEnum(CodigoDoTipoDeEndereco);
            set => CodigoDoTipoDeEndereco = TiposDeEndereco.TipoEnderecoExtension.ParaTipoEnderecoString(value);
        }
        /// <summary>
        /// O tipo de logadoro (RUA, AV e ...)
        /// </summary>
        [Column("AddrType")]
        public string TipoDeLogradouro { get; set; }

        /// <summary>
        /// O logradoro (Av. paulista .....)
        /// </summary>
        [Column("Street")]
        public string Logradouro { get; set; }

        /// <summary>
        /// O complemento do edereço
        /// </summary>
        [Column("Building")]
        public string Complemento { get; set; }

        /// <summary>
        /// O numero do endereço ... 
        /// </summary>
        [Column("StreetNo")]
        public string Numero { get; set; }
        /// <summary>
        /// O bairro deste endereço
        /// </summary>
        [Column("Block")]
        public string Bairro { get; set; }
        /// <summary>
        /// A cidade deste endereços
        /// </summary>
        [Column("City")]
        public string Cidade { get; set; }
        /// <summary>
        /// O codigo do municipio
        /// </summary>
        [Column("County")]
        public string CodigoDoMunicipio { get; set; }
        /// <summary>
        /// O CEP
        /// </summary>
        [Column("ZipCode")]
        public string Cep { get; set; }
        /// <summary>
        /// O codigo do pais
        /// </summary>
        [Column("Country")]
        public string Pais { get; set; }
        /// <summary>
        /// A sigla do estado
        /// </summary>
        [Column("State")]
        public string Estado { get; set; }
        /// <summary>
        /// O dados fiscias deste endereço
        /// </summary>
        [NotColumn]
        public DadosFiscaisDoParceiro DadosFiscais { get; set; }
        /// <summary>
        /// Os dados do municipio
        /// </summary>
        [NotColumn]
        public Dominio.Localizacoes.Municipio Municipio { get; set; }
        /// <summary>
        /// Diz se o parceiro de negócio (Cliente) recebe boleto e é pagador.
        /// </summary>
        [NotColumn]
        public bool PagadorBoleto { get; set; }
        /// <summary>
        /// O CNPJ ou CPF de quem recebe os boletos e é pagador.
        /// </summary>
        [NotColumn]
        public string CnpjCpfPagadorBoleto { get; set; }
        /// <summary>
        /// A razão social de quem recebe os boletos e é pagador.
        /// </summary>
        [NotColumn]
        public string RazaoSocialPagadorBoleto { get; set; }
    }

    /// <summary>
    /// Reads the user field U_DadosCadastraisEnviados as a flag.
    /// </summary>
    public static class ExtensaoParaDadosParceiro
    {
        private const string CampoUsuarioParaDadosCadastraisEnviados = "U_DadosCadastraisEnviados";

        public static bool ValidaParceiroParaDadosCadastrais(this Parceiro parceiro)
        {
            // A missing or empty dictionary counts as not sent.
            if (parceiro.CamposDeUsuario == null || !parceiro.CamposDeUsuario.Any())
                return false;

            // A missing key or a null value becomes 0, which gives false; any nonzero integer
            // gives true. A value that cannot be converted to int is not caught here.
            var parceiroCadastrado = Convert.ToBoolean(ConvertExtentions.To<int>(parceiro.CamposDeUsuario.FirstOrDefault(x => x.Key == CampoUsuarioParaDadosCadastraisEnviados).Value ?? 0));
            return parceiroCadastrado;
        }
    }
}
