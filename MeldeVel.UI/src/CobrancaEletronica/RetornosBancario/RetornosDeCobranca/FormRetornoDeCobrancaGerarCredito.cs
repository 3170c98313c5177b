using System.Collections.Generic;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// Shows the occurrences whose installment was already closed and asks whether a credit is
    /// generated for the customer: "Gerar Crédito" and "Não Gerar" both confirm, Cancel stops.
    /// </summary>
    public class FormRetornoDeCobrancaGerarCredito : FormRetornoDeCobrancaTituloComDivergenciaProcessamento
    {
        public bool GerarCredito { get; private set; }

        public FormRetornoDeCobrancaGerarCredito(List<RetornoCobrancaOcorrencia> ocorrencias)
            : base(ocorrencias, "Parcelas Fechadas: Gerar Crédito para o Cliente", "Gerar Crédito")
        {
            BotaoOk.Click += (sender, e) => GerarCredito = true;
            var naoGerar = new Nampula.UI.Button { Text = "Não Gerar", DialogResult = DialogResult.OK };
            naoGerar.Click += (sender, e) => GerarCredito = false;
            BotaoOk.Parent.Controls.Add(naoGerar);
        }
    }
}
