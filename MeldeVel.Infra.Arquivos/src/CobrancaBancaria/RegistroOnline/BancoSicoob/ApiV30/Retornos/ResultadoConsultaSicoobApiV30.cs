using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.ApiV30.Retornos
{
    /// <summary>
    /// The slip as the bank holds it: numbers, situation, value, due date and its history.
    /// </summary>
    public class ResultadoConsultaSicoobApiV30
    {
        public long nossoNumero { get; set; }
        public string codigoBarras { get; set; }
        public string linhaDigitavel { get; set; }
        public string qrCode { get; set; }
        public string situacaoBoleto { get; set; }
        public decimal valor { get; set; }
        public string dataVencimento { get; set; }
        public List<HistoricoSicoobApiV30> listaHistorico { get; set; }
    }

    /// <summary>
    /// One history entry; tipoHistorico "6" is a settlement whose amount follows the "$" in
    /// descricaoHistorico.
    /// </summary>
    public class HistoricoSicoobApiV30
    {
        public string dataHistorico { get; set; }
        public string tipoHistorico { get; set; }
        public string descricaoHistorico { get; set; }
    }
}
