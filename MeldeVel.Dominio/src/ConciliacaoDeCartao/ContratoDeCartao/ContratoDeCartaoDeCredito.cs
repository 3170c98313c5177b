/*
 * Maps a card contract row of IV_IB_ContratosDeCartaoDeCredito for LinqToDB and carries its child
 * lists in memory. Int columns such as Status, OrigemConta, IdentificarComprovantePor and
 * OrigemNumeroDoComprovante each have an enum property that casts to and from the same int, so
 * only the int is stored. ServicoDeContratoDeCartaoDeCredito fills the lists through
 * CarregarLinhas and stamps Codigo onto every line before saving. It also picks posting accounts
 * from the ContaContabil* columns in ObterContaContabil.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.PontosDeVenda;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.TiposDeExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao
{
    /// <summary>
    /// A company's contract with a card operator: the ledger accounts its sales, payments, fees
    /// and adjustments post to, how its movements are matched, and the web service it is read
    /// from. Branches, products, points of sale and statement kinds are not mapped; the service
    /// loads them by the contract's Codigo.
    /// </summary>
    [Table(Name = "IV_IB_ContratosDeCartaoDeCredito")]
    public class ContratoDeCartaoDeCredito
    {
        /// <summary>
        /// This is a database identity, and it is 0 on a new or duplicated contract. Incluir stores
        /// the contract, then writes the returned code back here and onto every line.
        /// </summary>
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public string NumeroDoContrato { get; set; }
        [Column] public string ConsolidadorCodigo { get; set; }
        [Column] public string OperadoraCodigo { get; set; }
        [Column] public int FilialId { get; set; }
        [Column] public int MatrizId { get; set; }
        [Column] public int Status { get; set; }
        [NotColumn]
        public StatusDoContratoEnum StatusEnum
        {
            get { return (StatusDoContratoEnum)Status; }
            set { Status = (int)value; }
        }
        [Column] public DateTime DataInicio { get; set; }
        [Column] public DateTime DataCadastro { get; set; }
        [Column] public string ContaContabilBanco { get; set; }
        [Column] public string ContaContabilProvisao { get; set; }
        [Column] public string ContaContabilComissao { get; set; }
        [Column] public string ContaContabilAntecipacao { get; set; }
        [Column] public string ContaContabilCancelamento { get; set; }
        [Column] public string ContaContabilAluguel { get; set; }
        [Column] public string ContaContabilCompensacao { get; set; }
        [Column] public string ContaContabilAjusteDebito { get; set; }
        [Column] public string ContaContabilAjusteCredito { get; set; }
        /// <summary>
        /// Only OrigemContaContabilCartaoEnum.Produto changes ObterContaContabil. With it, a
        /// product's own account is tried before the bank account and before this contract's
        /// ContaContabil* columns.
        /// </summary>
        [Column] public int OrigemConta { get; set; }
        [NotColumn]
        public OrigemContaContabilCartaoEnum OrigemContaEnum
        {
            get { return (OrigemContaContabilCartaoEnum)OrigemConta; }
            set { OrigemConta = (int)value; }
        }
        [Column] public int CartaoCreditoId { get; set; }
        [Column] public int MetodoDePagamentoCartaoId { get; set; }
        [Column] public int IdentificarComprovantePor { get; set; }
        [NotColumn]
        public TipoDeIdentificadorDeComprovanteEnum IdentificarComprovantePorEnum
        {
            get { return (TipoDeIdentificadorDeComprovanteEnum)IdentificarComprovantePor; }
            set { IdentificarComprovantePor = (int)value; }
        }
        [Column] public int OrigemNumeroDoComprovante { get; set; }
        [NotColumn]
        public OrigemNumeroDoComprovanteEnum OrigemNumeroDoComprovanteEnum
        {
            get { return (OrigemNumeroDoComprovanteEnum)OrigemNumeroDoComprovante; }
            set { OrigemNumeroDoComprovante = (int)value; }
        }
        [Column] public bool RemoverZeroEsquerdaComprovante { get; set; }
        [Column] public bool ConciliacaoConsolidada { get; set; }
        [Column] public bool ContasReceberAgrupado { get; set; }
        /// <summary>
        /// ValidaSeHabilitaGeracaoDeContasAReceber checks GerarComprovanteCartao across all stored
        /// contracts, and ValidaSeHabilitaGeracaoLcms checks GerarLcmAgrupadoComprovanteCartao the
        /// same way. One contract with the flag set is enough for either to return true.
        /// </summary>
        [Column] public bool GerarComprovanteCartao { get; set; }
        [Column] public bool GerarLcmAgrupadoComprovanteCartao { get; set; }
        [Column] public bool DepositoNaContaInformadaNoArquivo { get; set; }
        [Column] public bool GravarNrComprovanteLcmDeposito { get; set; }
        [Column] public bool UsarDataTransacaoCartao { get; set; }
        [Column] public bool UsarProjetoDoEquipamento { get; set; }
        [Column] public bool ValidarValoresConciliacaoAutomatica { get; set; }
        /// <summary>
        /// A decimal tolerance kept per contract; ReplicarConfiguracoes copies it unchanged to the
        /// destination contracts.
        /// </summary>
        [Column] public decimal VariacaoParaConciliacaoManual { get; set; }
        /// <summary>
        /// ReplicarConfiguracoes copies this flag and the five centres together. The ajustes set
        /// below has its own flag and is copied the same way.
        /// </summary>
        [Column] public bool HabilitarCentrosDeCustos { get; set; }
        [Column] public string CentroDeCustos { get; set; }
        [Column] public string CentroDeCustos2 { get; set; }
        [Column] public string CentroDeCustos3 { get; set; }
        [Column] public string CentroDeCustos4 { get; set; }
        [Column] public string CentroDeCustos5 { get; set; }
        [Column] public bool HabilitaCentroDeCustosParaAjustes { get; set; }
        [Column] public string CentroDeCustosAjustes { get; set; }
        [Column] public string CentroDeCustosAjustes2 { get; set; }
        [Column] public string CentroDeCustosAjustes3 { get; set; }
        [Column] public string CentroDeCustosAjustes4 { get; set; }
        [Column] public string CentroDeCustosAjustes5 { get; set; }
        [Column] public string CodigoLoja { get; set; }
        [Column] public string WsCodigoDoLayout { get; set; }
        [Column] public string WsUrl { get; set; }
        [Column] public string WsChaveDeAutorizacao { get; set; }
        [Column] public string WsUsuario { get; set; }
        [Column] public string WsSenha { get; set; }
        [Column] public string WsChaveAutorizacaoRawData { get; set; }
        [Column] public string WsChaveAutorizacaoEncryptedData { get; set; }

        /// <summary>
        /// The lists start empty and are not columns, so a contract read by ObterPor without
        /// comLinhas keeps them empty. Save only an instance loaded with its lines, because
        /// Atualizar removes every stored line whose Id is missing from these lists. Saving an
        /// instance read without lines therefore removes all its branches, products, points of sale
        /// and statement kinds.
        /// </summary>
        [NotColumn] public List<FilialDoContrato> Filiais { get; set; } = new List<FilialDoContrato>();
        [NotColumn] public List<ProdutoDoContrato> Produtos { get; set; } = new List<ProdutoDoContrato>();
        [NotColumn] public List<PontosDeVendaDoContrato> PontosDeVenda { get; set; } = new List<PontosDeVendaDoContrato>();
        [NotColumn] public List<TipoDeExtratoDoContrato> TiposDeExtrato { get; set; } = new List<TipoDeExtratoDoContrato>();
    }
}
