using DevExpress.Utils;
using LicenseControlLib;
using log4net;
using Microsoft.Extensions.DependencyInjection;
using Nampula.DI;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Transferencia
{
    public partial class DadosDaTransferenciaForm : Nampula.UI.Form, IControleDeMeioDePagamento
    {
        /// <summary>
        /// The logger is looked up by this fixed name, not by type, so log4net settings keyed on it
        /// stop applying if the string changes.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("DadosDaTransferenciaForm");
    }
}
