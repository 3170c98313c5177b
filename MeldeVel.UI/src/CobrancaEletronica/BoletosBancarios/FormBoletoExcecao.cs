/*
 * Shows a read-only, exportable grid of the slips that failed, with each one's error text, bound
 * to the list the caller passes. Vencimento is formatted as a date and ValorDocumento as a
 * decimal.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios
{
    /// <summary>
    /// The slips that failed in an online billing operation, each with its error, under the title the
    /// caller gives.
    /// </summary>
    public class FormBoletoExcecao : Nampula.UI.Form
    {
        public FormBoletoExcecao(List<BoletoExcecao> boletosComExcecao, string titulo)
        {
            // The title can be null: the e-mail send in EnvioMenu_Click passes null, and the
            // caption is then left empty.
            Text = titulo;
            Size = new Size(900, 450);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill };
            var view = new GridView();
            grid.MainView = view;
            view.OptionsBehavior.Editable = false;
            view.DefinirColunasCom<BoletoExcecao>()
                .IncluirCampo(b => b.NumeroDeControle, "Nº Controle")
                .IncluirCampo(b => b.NossoNumero, "Nosso Número")
                .IncluirCampo(b => b.TipoDeDocumentoNome, "Tipo de Documento")
                .IncluirCampo(b => b.DocumentoId, "Documento")
                .IncluirCampo(b => b.ParceiroCodigo, "Parceiro")
                .IncluirCampo(b => b.ParceiroNome, "Nome do Parceiro")
                .IncluirCampo(b => b.Vencimento, "Vencimento").ComoData()
                .IncluirCampo(b => b.ValorDocumento, "Valor").ComoDecimal()
                .IncluirCampo(b => b.StatusDoBoletoNome, "Situação")
                .IncluirCampo(b => b.MensagemErro, "Erro");
            var fechar = new Nampula.UI.Button { Text = "Fechar", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(grid);
            Controls.Add(fechar);
            CancelButton = fechar;
            // The caller's list is bound by reference, so rows added to it later are not picked up
            // unless the grid is refreshed.
            grid.DataSource = boletosComExcecao;
            view.CreateMenuExport();
        }
    }
}
