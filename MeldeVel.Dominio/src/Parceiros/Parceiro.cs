/*
 * Maps a business partner with LinqToDB and adds views over raw columns. TipoDeParceiro translates
 * the one-letter CardType code both ways, Ativo is derived from frozenFor, and
 * AutorizacaoDeCobracaEnum casts the integer field. Unmapped members hold related data, and the
 * constructor makes the collections start empty so callers can add to them without null checks.
 * Nome and RazaoSocial both map to CardName.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Parceiros
{
    /// <summary>
    /// Business partner row of the OCRD table. Addresses, tax data, bank accounts and contacts are
    /// not columns: the repositories and services fill them.
    /// </summary>
    [Table("OCRD")]
    public class Parceiro : IComCampoDeUsuario
    {
        /// <summary>
        /// Private codes shared by both accessors of TipoDeParceiro, so reading and writing use the
        /// same letters.
        /// </summary>
        private const string CodigoCliente = "C";
        private const string CodigoFornecedor = "S";
        private const string CodigoLead = "L";

        /// <summary>
        /// The collections and the user-field dictionary start empty, while DadosFiscais,
        /// EnderecoPadraoPagamento and ParceiroVinculado start null.
        /// </summary>
        public Parceiro()
        {
            ContasBancarias = new List<ContaBancariaDoParceiro>();
            Contatos = new List<ParceiroContato>();
            Enderecos = new List<EnderecoDoParceiro>();
            CamposDeUsuario = new Dictionary<string, object>();
        }

        [Column("CardCode", IsPrimaryKey = true)]
        public string Codigo { get; set; }
        [Column("CardName")]
        public string Nome { get; set; }
        /// <summary>
        /// Maps the same column as Nome but is a separate property, so a change to one is not seen
        /// through the other.
        /// </summary>
        [Column("CardName")]
        public string RazaoSocial { get; set; }
        [Column("CardFName")]
        public string NomeFantasia { get; set; }
        [Column("AliasName")]
        public string Apelido { get; set; }
        [Column("CardType")]
        public string CodigoDoTipoDeParceiro { get; set; }
        [Column("GroupCode")]
        public string Grupo { get; set; }

        /// <summary>
        /// Read from and written to CodigoDoTipoDeParceiro: "C" customer, "S" supplier, "L" lead;
        /// any other code is NaoDefinido.
        /// </summary>
        [NotColumn]
        public TipoDeParceiro TipoDeParceiro
        {
            get
            {
                // The match is exact and case-sensitive: "S" gives Fornecedor, while "s", null or
                // "X" give NaoDefinido.
                switch (CodigoDoTipoDeParceiro)
                {
                    case CodigoCliente: return TipoDeParceiro.Cliente;
                    case CodigoFornecedor: return TipoDeParceiro.Fornecedor;
                    case CodigoLead: return TipoDeParceiro.Lead;
                    default: return TipoDeParceiro.NaoDefinido;
                }
            }
            set
            {
                switch (value)
                {
                    case TipoDeParceiro.Cliente: CodigoDoTipoDeParceiro = CodigoCliente; break;
                    case TipoDeParceiro.Fornecedor: CodigoDoTipoDeParceiro = CodigoFornecedor; break;
                    case TipoDeParceiro.Lead: CodigoDoTipoDeParceiro = CodigoLead; break;
                    // NaoDefinido and any other value write null, so a row read with an unknown
                    // code such as "X" and written back through this setter loses that code.
                    default: CodigoDoTipoDeParceiro = null; break;
                }
            }
        }

        /// <summary>
        /// Kept as stored; PessoaFisica is not derived from it here.
        /// </summary>
        [Column("LicTradNum")]
        public string CpfCnpj { get; set; }

        /// <summary>
        /// Whether the partner's document is a CPF: the repositories set it from the partner's own
        /// fiscal row (a CPF and no CNPJ), and their filters read it from there.
        /// </summary>
        [NotColumn]
        public bool PessoaFisica { get; set; }

        [Column("frozenFor")]
        public string Inativo { get; set; }

        [Column("CreateDate")]
        public DateTime? DataInicio { get; set; }

        /// <summary>
        /// Active unless frozenFor equals the Sim text from SimNaoClasse; null or any other value
        /// counts as active.
        /// </summary>
        [NotColumn]
        public bool Ativo => Inativo != SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim);

        [Column("Phone1")]
        public string Telefone1 { get; set; }
        [Column("Phone2")]
        public string Telefone2 { get; set; }
        [Column("Cellular")]
        public string Celular { get; set; }
        [Column("E_Mail")]
        public string Email { get; set; }
        [Column("CntctPrsn")]
        public string CntctPrsn { get; set; }
        [Column("Currency")]
        public string Moeda { get; set; }
        [Column("BankCode")]
        public string BancoPadrao { get; set; }
        [Column("DflBranch")]
        public string AgenciaPadrao { get; set; }
        [Column("DflAccount")]
        public string ContaCorrentePadrao { get; set; }
        [Column("BillToDef")]
        public string CodigoDoEnderecoPadraoDePagamento { get; set; }
        [Column("State1")]
        public string EstadoUf { get; set; }
        [Column("VatIdUnCmp")]
        public string IdentificacaoFiscalPadrao { get; set; }
        [Column("Free_Text")]
        public string Observacoes { get; set; }
        [Column("Discount")]
        public decimal PercentualDeDesconto { get; set; }
        [Column("IntrstRate")]
        public decimal PercentualDeJuros { get; set; }
        [Column("U_ImprimirBoleto")]
        public string ImprimirBoleto { get; set; }
        [Column("U_IdentificadorExtrato")]
        public string IdentifiacdorExtrato { get; set; }
        /// <summary>
        /// Raw integer behind AutorizacaoDeCobracaEnum.
        /// </summary>
        [Column("U_AutorizacaoCobranca")]
        public int AutorizacaoDeCobraca { get; set; }

        [NotColumn]
        public SimNaoEnum AutorizacaoDeCobracaEnum
        {
            // Unchecked cast: an integer with no SimNaoEnum member passes through unchanged.
            get => (SimNaoEnum)AutorizacaoDeCobraca;
            set => AutorizacaoDeCobraca = (int)value;
        }

        [NotColumn]
        public TipoDeConsolidacao TipoDeConsolidacao { get; set; }
        [NotColumn]
        public DadosFiscaisDoParceiro DadosFiscais { get; set; }
        /// <summary>
        /// Kept apart from CodigoDoEnderecoPadraoDePagamento; setting one does not change the
        /// other.
        /// </summary>
        [NotColumn]
        public EnderecoDoParceiro EnderecoPadraoPagamento { get; set; }
        [NotColumn]
        public List<EnderecoDoParceiro> Enderecos { get; set; }
        [NotColumn]
        public List<ContaBancariaDoParceiro> ContasBancarias { get; set; }
        [NotColumn]
        public List<ParceiroContato> Contatos { get; set; }
        /// <summary>
        /// Another partner object, unmapped and null until a caller sets it.
        /// </summary>
        [NotColumn]
        public Parceiro ParceiroVinculado { get; set; }
        /// <summary>
        /// Holds user-field values by name for IComCampoDeUsuario; nothing in this class fills it.
        /// </summary>
        [NotColumn]
        public Dictionary<string, object> CamposDeUsuario { get; set; }

        /// <summary>
        /// Financial category of the partner (user field U_IB_Categ_Fin); the repository maps it only
        /// where the company has that field.
        /// </summary>
        public string CategoriaCodigo { get; set; }
    }
}
