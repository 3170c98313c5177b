/*
 * Supplies the form with static helpers that turn domain values into description text for display.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.Pagamentos
{
    public partial class ContratosBancariosForm : Nampula.UI.Form
    {
        /// <summary>
        /// Returns the code's Descricao, or an empty string when that is null.
        /// </summary>
        internal static string ObterDescricaoDoCodigoDeMovimento(Dominio.Pagamentos.Contratos.CodigoDeMovimentoDeRemessa e) => e.Descricao ?? "";
        /// <summary>
        /// Same empty-string fallback, applied to the address type's Descricao.
        /// </summary>
        internal static string ObterDescricaoDoTipoDeEndereco(Dominio.TiposDeEndereco.TipoDeEndereco e) => e.Descricao ?? "";
    }
}
