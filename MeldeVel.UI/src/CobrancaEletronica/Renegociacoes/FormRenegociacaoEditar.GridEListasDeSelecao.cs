/*
 * Builds the installments grid of the renegotiation edit form and fills its selection combos from
 * the renegotiation and from lists already loaded into fields. FormatarGridParcelas declares the
 * columns through a fluent builder, with informational columns read-only and the interest, fine,
 * fee and discount columns editable. It then adds footer sums, removes the control-account columns
 * unless the renegotiation parameter asks for them, and hooks a painter that highlights rows with
 * a final beneficiary name. The document column's arrow opens the source document through the
 * application's linked-button mechanism, but only when the selected company uses the logged
 * company's database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using Nampula.UI.Helpers.Extentions;
using MeldeVel.Dominio.FormasDePagamento;
using DevExpress.XtraEditors.Controls;
using MeldeVel.Dominio.Sbo.Vendedores;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Nampula.UI;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;

namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes;

public partial class FormRenegociacaoEditar : Nampula.UI.Form
{
    private void FormatarGridParcelas()
    {
        // The combo columns read _vendedoresLista, _todosOsContratos, _formasDePagamento,
        // _tiposDeDocumento and _empresasLocals, so those lists must be loaded before this runs.
        // Only the interest, fine, fee and discount columns call PermitirEdicao; their percentages
        // show four decimals and their amounts two.
        viewParcelas
            .DefinirColunasCom<RenegociacaoParcela>()
            .IncluirCampo(c => c.DocumentoId, "Documento")
                .ComSetaLaranja(ViewParcelaNegociadaDocumentoIdLinkedClick)
            .IncluirCampo(c => c.CodigoVendedor, "Vendedor")
                .ComoCombo(_vendedoresLista, c => c.Codigo, c => c.Nome)
            .IncluirCampo(c => c.BeneficiarioFinalNome, "Nome do PN Documento")
            .IncluirCampo(c => c.ContaControle, "Conta Controle")
                .ComSetaLaranja(BoLinkedObject.lf_GLAccounts)
            .IncluirCampo(c => c.ContaControleNome, "Nome Conta Controle")
            .IncluirCampo(c => c.MoedaCodigo, "Moeda")
            .IncluirCampo(c => c.SerialDaNf, "Serial Documento")
            .IncluirCampo(c => c.ParcelaId, "Nº parcela")
                .ComoNumerico()
            .IncluirCampo(c => c.ValorParcela, "Valor Parcela")
                .ComoDecimal(2)
            .IncluirCampo(c => c.ValorTotalParcela, "Valor Total Parcela")
                .ComoDecimal(2)
            .IncluirCampo(c => c.ValorImpostoRetido, "Valor Imposto Retido no Pagamento")
                .ComoDecimal(2)
            .IncluirCampo(c => c.ValorTotal, "Total Atualizado")
                .ComoDecimal(2)
            .IncluirCampo(c => c.DataDocumento, "Data Documento")
                .ComoData()
            .IncluirCampo(c => c.DataVencimento, "Data Vencimento")
                .ComoData()
            .IncluirCampo(c => c.QuantidadeDiasAtraso, "Dias Atraso")
                .ComoNumerico()
            .IncluirCampo(c => c.ContratoId, "Contrato")
                .ComoCombo(_todosOsContratos, c => c.Codigo, c => c.Codigo + " - " + c.Descricao)
            .IncluirCampo(c => c.FormaDePagamento, "Forma de Pagamento")
                .ComoCombo(_formasDePagamento, c => c.Codigo, c => c.Descricao)
            .IncluirCampo(c => c.TipoDocumento, "Tipo Documento")
                .ComoCombo(_tiposDeDocumento, c => c.Key, c => c.Value)
            .IncluirCampo(c => c.NossoNumero, "Nosso Número")
            .IncluirCampo(c => c.LinhaDigitavel, "Linha Digitável")
            .IncluirCampo(c => c.EmpresaId, "Empresa")
                .ComoCombo(_empresasLocals, c => c.Codigo, c => c.NomeDaEmpresa)
            .IncluirCampo(c => c.PercentualJuros, "Juros %")
                .PermitirEdicao()
                .ComoDecimal(4)
            .IncluirCampo(c => c.PercentualMulta, "Multa %")
                .PermitirEdicao()
                .ComoDecimal(4)
            .IncluirCampo(c => c.PercentualTaxa, "Taxa %")
                .PermitirEdicao()
                .ComoDecimal(4)
            .IncluirCampo(c => c.PercentualDesconto, "Desconto %")
                .PermitirEdicao()
                .ComoDecimal(4)
            .IncluirCampo(c => c.ValorJuros, "Valor Juros")
                .PermitirEdicao()
                .ComoDecimal(2)
            .IncluirCampo(c => c.ValorMulta, "Valor Multa")
                .PermitirEdicao()
                .ComoDecimal(2)
            .IncluirCampo(c => c.ValorTaxa, "Valor Taxa")
                .PermitirEdicao()
                .ComoDecimal(2)
            .IncluirCampo(c => c.ValorDesconto, "Valor Desconto")
                .PermitirEdicao()
                .ComoDecimal(2);

        viewParcelas.MultiSelecaoComCheckoBox();
        viewParcelas.CreateMenuExport();
        viewParcelas.OptionsView.ShowFooter = true;
        // Summary fields are given as strings, so they must match the RenegociacaoParcela property
        // names bound above.
        viewParcelas.AddSumSummary("ValorJuros", "{0:N2}");
        viewParcelas.AddSumSummary("ValorMulta", "{0:N2}");
        viewParcelas.AddSumSummary("ValorTaxa", "{0:N2}");
        viewParcelas.AddSumSummary("ValorParcela", "{0:N2}");
        viewParcelas.AddSumSummary("ValorDesconto", "{0:N2}");
        viewParcelas.AddSumSummary("ValorTotal", "{0:N2}");


        // Runs before BestFitColumns so widths are computed only for the columns that remain.
        RemoverColunasContasContabeisSeNecessario();

        viewParcelas.BestFitColumns();
        viewParcelas.CustomDrawCell += ViewParcelas_CustomDrawCell;
    }

    /// <summary>
    /// Paints every cell of a row yellow when its installment has a non-empty
    /// BeneficiarioFinalNome. Errors go to the status bar, since this handler fires once per drawn
    /// cell.
    /// </summary>
    private void ViewParcelas_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        try
        {
            var grid = sender as GridView;
            if (grid == null) return;

            var parcela = grid.GetRow(e.RowHandle) as Dominio.CobrancaBancaria.Renegociacoes.RenegociacaoParcela;
            if (parcela == null) return;

            if (!string.IsNullOrEmpty(parcela.BeneficiarioFinalNome))
            {
                e.Appearance.BackColor = System.Drawing.Color.Yellow;
            }

        }
        catch (Exception ex)
        {
            SetTextOnStatusBar(ex.Message, BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Error);
        }
    }

    private void RemoverColunasContasContabeisSeNecessario()
    {
        // A null parameter counts as false, so both columns are removed by default; they stay only
        // when UsarContaControleDocumentoOrigem is true.
        if (_renegociacaoParametro?.UsarContaControleDocumentoOrigem ?? false) return;
        viewParcelas.Columns.Remove(viewParcelas.Columns["ContaControle"]);
        viewParcelas.Columns.Remove(viewParcelas.Columns["ContaControleNome"]);
    }

    private void ViewParcelaNegociadaDocumentoIdLinkedClick(object sender, ButtonPressedEventArgs e)
    {
        try
        {
            // Documents of a company whose database differs from the logged one are not opened;
            // the exception is shown by the catch below.
            if (_empresaLocalSelecionada.BancoDeDados != _empresaLocalLogada.BancoDeDados) throw new Exception("A empresa do documento não é a empresa corrente!");
            // The button event carries no row, so the focused row is taken as the clicked one.
            if (!viewParcelas.IsValidRowHandle(viewParcelas.FocusedRowHandle)) return;
            var parcela = viewParcelas.GetRow(viewParcelas.FocusedRowHandle) as Dominio.CobrancaBancaria.Renegociacoes.RenegociacaoParcela;
            if (parcela == null) return;

            var DocunetoId = parcela.DocumentoId;
            var TipoDocumento = parcela.TipoDocumento;

            var instance = Nampula.UI.Application.GetInstance();
            // The sign of TipoDocumento is dropped before the cast, so a type of -5 or 5 both open
            // linked object 5, with the document id as the only key value.
            var linkedButtonArgs = new LinkedButtonEventArgs
            {
                LinkedObjectType = (Nampula.UI.BoLinkedObject)(Math.Abs(TipoDocumento)),
                Values = new List<object> { DocunetoId }
            };
            instance.PeformLinkedButton(this, linkedButtonArgs);
        }
        catch (Exception ex)
        {
            this.ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Fills partner, branch, proposed payment method and sellers, then loads payment methods for
    /// the renegotiation's partner code.
    /// </summary>
    private void PrepararListaSelecoes()
    {
        PrepararListaDeSelecaoParceiro();
        PrepararListaDeSelecaoFilial();
        PrepararSelecaoFormaDePagamentoProposta();
        PrepararListaDeSelecaoVendedores();
        PrepararSelecaoFormaDePagamento(_renegociacao.CodigoParceiro);
    }
    private void PrepararListaDeSelecaoVendedores()
    {
        // Lazy query over the installments' seller codes; it is re-evaluated by each Contains call
        // below.
        var vededoresParcelas = _renegociacao.ParcelaRenegociadas.Select(c => c.CodigoVendedor);

        // Keeps active sellers that either have code -1 or appear on at least one installment.
        var vendedores = _vendedoresLista
            .Where(c => c.Ativo)
            .Where(c => c.Codigo == -1 || vededoresParcelas.Contains(c.Codigo))
            .Select(c => new KeyValuePair<int, string>(c.Codigo, c.Nome));

        // Clears first so repeated calls do not duplicate entries.
        cboVendedor.ValidValues.Clear();
        foreach (var vendedor in vendedores)
            cboVendedor.ValidValues.Add(vendedor.Key, vendedor.Value);
        // A seller code of 0 or less selects the -1 entry; for example 0 selects -1 and 42 selects
        // 42.
        cboVendedor.Select(_renegociacao?.CodigoVendedor <= 0 ? -1 : _renegociacao?.CodigoVendedor);

        // Passes true when two or more entries remain, the -1 entry included; for example -1 plus
        // one installment seller gives 2, so true.
        DesabilitarControleVendedor(vendedores.Count() > decimal.One);
    }
    private void PrepararSelecaoFormaDePagamentoProposta()
    {
        cboFormaDePagamentoProposta.ValidValues.Clear();
        // The empty-code "Nenhum" entry lets a null FormaDePagamentoProposta, turned into ""
        // below, select it.
        cboFormaDePagamentoProposta.ValidValues.Add("", "Nenhum");
        foreach (var formaDePagamento in _formasDePagamento)
            cboFormaDePagamentoProposta.ValidValues.Add(formaDePagamento.Codigo, formaDePagamento.Descricao);
        cboFormaDePagamentoProposta.Select(_renegociacao?.FormaDePagamentoProposta ?? "");
    }
}
