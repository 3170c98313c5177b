using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.UI.Inicializacao;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Extensoes
{
    /// <summary>
    /// The third party a payment goes to: "Sem pagador" (code 0) or one of the supplier's contacts
    /// marked as payment beneficiary. The contacts are offered, and the first taken as default,
    /// only when the parameters allow paying a third party; otherwise the label and the combo hide.
    /// </summary>
    public static class ExtensoesDoBeneficiario
    {
        public static void PreencherBeneficiario(StaticText rotulo, ComboBoxSimple combo, Parametro parametro,
            string codigoDoFornecedor, out ParceiroContato parceiroContato)
        {
            var permiteTerceiro = parametro?.PermitirInformarPagamentoTerceiroDocumento == true;
            var contatos = permiteTerceiro && !string.IsNullOrEmpty(codigoDoFornecedor)
                ? combo.Resolve<ITodosOsParceiroContato>().ObterTodosPor(new List<string> { codigoDoFornecedor })
                : new List<ParceiroContato>();

            var semPagador = new ParceiroContato { Codigo = 0, Nome = "Sem pagador" };
            combo.PreencherComboCom(new[] { semPagador }.Concat(contatos), c => c.Codigo,
                c => c.Codigo == 0 ? c.Nome : $"{c.Codigo} - {c.Nome}");

            parceiroContato = contatos.FirstOrDefault();
            combo.AtribuirElementoPorCodigo(parceiroContato?.Codigo ?? 0);
            rotulo.Visible = combo.Visible = permiteTerceiro;
        }
    }
}
