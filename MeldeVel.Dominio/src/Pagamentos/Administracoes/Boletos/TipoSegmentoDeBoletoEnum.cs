using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    /// <summary>
    /// Segment of a barcode slip: the first digit of a collection (arrecadação) barcode after the
    /// product "8".
    /// </summary>
    public enum TipoSegmentoDeBoletoEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,
        [Description("Prefeituras")]
        Prefeituras = 1,
        [Description("Saneamento")]
        Saneamento = 2,
        [Description("Energia Elétrica e Gás")]
        EnergiaEletricaEGas = 3,
        [Description("Telecomunicações")]
        Telecomunicacoes = 4,
        [Description("Órgãos Governamentais")]
        OrgaosGovernamentais = 5,
        [Description("Convênios")]
        Convenios = 6,
        [Description("Multas de Trânsito")]
        MultasDeTransito = 7,
        [Description("Uso Exclusivo do Banco")]
        UsoExclusivoDoBanco = 9,
        // The CNAB payment segments that the tax-type fields filter on; not barcode segments.
        [Description("Tributo")]
        Tributo = 10,
        [Description("Segmento J")]
        SegmentoJ = 11,
        [Description("Segmento J52")]
        SegmentoJ52 = 12,
        // Segments whose slips carry no due date.
        [Description("Taxa")]
        Taxa = 13,
        [Description("Crédito/Pagamento em Cheque")]
        CreditoPagamentoEmCheque = 14
    }
}
