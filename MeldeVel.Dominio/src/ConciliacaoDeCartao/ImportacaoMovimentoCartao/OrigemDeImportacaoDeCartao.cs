using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using System;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao
{
    /// <summary>
    /// One contract whose card movements are read from an acquirer's web service: the layout, the
    /// credentials and the period asked for.
    /// </summary>
    public class OrigemDeImportacaoDeCartao
    {
        public string Descricao { get; set; }
        public ILayoutDeConciliacaoDeCartao LayoutDeConciliacao { get; set; }
        public TipoDeComunicacaoGenerico TipoDeComunicacao { get; set; }
        public string ContratoAdquirente { get; set; }
        public string AdquirenteId { get; set; }
        public string CodigoLoja { get; set; }
        public string WsUrl { get; set; }
        public string WsChaveDeAutorizacao { get; set; }
        public string WsUsuario { get; set; }
        public string WsSenha { get; set; }
        public string WsChaveAutorizacaoRawData { get; set; }
        public string WsChaveAutorizacaoEncryptedData { get; set; }
        public DateTime DataDeOperacaoInicial { get; set; }
        public DateTime DataDeOperacaoFinal { get; set; }
    }
}
