using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao
{
    /// <summary>
    /// A card acquirer or consolidator whose statements are imported: how they arrive (file,
    /// web service), where the service reads them and how its movements are reconciled. The kinds
    /// of communication and authentication are the reconciliation engine's own (part MeldeVel.Infra.Conciliacao), since the
    /// import hands them to it as they are.
    /// </summary>
    [Table(Name = "IV_IB_ConsolidadorDeCartao")]
    public class ConsolidadorDeCartao
    {
        [Column(Name = "Codigo", IsPrimaryKey = true)]
        public string Codigo { get; set; }
        [Column(Name = "Nome")]
        public string Nome { get; set; }
        [Column(Name = "TipoDeConsolidador")]
        public int Tipo { get; set; }
        [NotColumn]
        public TipoDeConsolidadorEnum TipoEnum
        {
            get { return (TipoDeConsolidadorEnum)Tipo; }
            set { Tipo = (int)value; }
        }
        [Column(Name = "TemLayoutProprio")]
        public int TemLayout { get; set; }
        [NotColumn]
        public bool EhLayoutProprio => TemLayout == 1;
        [Column] public int TipoDeComunicacao { get; set; }
        [NotColumn]
        public TipoDeComunicacaoGenerico TipoDeComunicacaoEnum
        {
            get { return (TipoDeComunicacaoGenerico)TipoDeComunicacao; }
            set { TipoDeComunicacao = (int)value; }
        }
        [Column] public int TipoDeAutenticacao { get; set; }
        [NotColumn]
        public TipoDeAutenticacaoGenerico TipoDeAutenticacaoEnum
        {
            get { return (TipoDeAutenticacaoGenerico)TipoDeAutenticacao; }
            set { TipoDeAutenticacao = (int)value; }
        }
        [Column] public bool ImportacaoPeloServico { get; set; }
        [Column] public string DiretorioParaRetorno { get; set; }
        [Column] public bool ConciliarPeloServico { get; set; }
        [Column] public int DiasParaConciliacaoAutomatica { get; set; }
        [Column] public bool AgruparParcelaLiquidada { get; set; }
        [Column] public bool NaoImportarDetalheDeVenda { get; set; }
        [Column] public bool NaoValidarDataNaConciliacao { get; set; }
        [Column] public bool EstornarTarifaNoAjusteDebito { get; set; }
        [Column] public bool UsarContaContabilMotivoAjuste { get; set; }
        [Column] public bool ContabilizarPorDiferenca { get; set; }
    }
}
