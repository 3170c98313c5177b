using System.IO;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;

namespace MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura
{
    /// <summary>
    /// The invoice report of a contract rendered for one slip, printed or sent beside it.
    /// </summary>
    public class RelatorioModeloFatura
    {
        public string Nome { get; set; }
        public BoletoDeCobranca BoletoDeCobranca { get; set; }
        public MemoryStream RelatorioImagem { get; set; }
    }
}
