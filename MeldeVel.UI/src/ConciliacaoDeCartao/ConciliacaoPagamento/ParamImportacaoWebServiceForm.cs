/*
 * Asks for an operation period and writes it on every origin in the list the caller passes in.
 * Both dates start at yesterday. OK copies the date part of each onto DataDeOperacaoInicial and
 * DataDeOperacaoFinal of every origin and closes with OK. Cancel closes without touching the
 * origins, so the caller should read the dates only after OK.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoPagamento
{
    /// <summary>
    /// Asks the period of operations to fetch from a web-service origin; OK writes it on the
    /// origins.
    /// </summary>
    public class ParamImportacaoWebServiceForm : Nampula.UI.Form
    {
        public ParamImportacaoWebServiceForm(List<OrigemDeImportacaoDeCartao> origensDeImportacao,
            ITodosConsolidadorDeCartao todosConsolidadorDeCartao,
            ITodosOsContratosDeCartaoDeCredito todosOsContratosDeCartaoDeCredito)
        {
            Text = "Parâmetros da Importação";
            ClientSize = new System.Drawing.Size(360, 110);

            // Yesterday for both ends, so pressing OK at once fetches a single day.
            var inicio = new Nampula.UI.EditDateTime { DateTime = DateTime.Today.AddDays(-1) };
            var fim = new Nampula.UI.EditDateTime { DateTime = DateTime.Today.AddDays(-1) };
            var rotuloInicio = new Nampula.UI.StaticText { Text = "Operações de", LinkedTo = inicio };
            var rotuloFim = new Nampula.UI.StaticText { Text = "Até", LinkedTo = fim };
            rotuloInicio.SetBounds(12, 15, 100, 18);
            inicio.SetBounds(115, 12, 230, 20);
            rotuloFim.SetBounds(12, 41, 100, 18);
            fim.SetBounds(115, 38, 230, 20);

            var ok = new Nampula.UI.Button { Text = "OK" };
            ok.SetBounds(12, 74, 86, 24);
            ok.Click += (sender, args) =>
            {
                origensDeImportacao.ForEach(o =>
                {
                    // .Date drops any time part, so the period always runs over whole days.
                    o.DataDeOperacaoInicial = inicio.DateTime.Date;
                    o.DataDeOperacaoFinal = fim.DateTime.Date;
                });
                // Setting DialogResult closes the modal dialog with OK, after every origin already
                // holds the period.
                DialogResult = DialogResult.OK;
            };
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            cancelar.SetBounds(104, 74, 86, 24);
            Controls.AddRange(new Control[] { rotuloInicio, inicio, rotuloFim, fim, ok, cancelar });
        }
    }
}
