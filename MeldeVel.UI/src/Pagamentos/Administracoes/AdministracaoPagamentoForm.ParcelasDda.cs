/*
 * Sets up the payments administration form's DDA installment grid, its initial date filters and
 * the boleto grid's columns. FormatarParcelasDda builds the installment columns and then prunes
 * them using _parametroPagamento. DefinirFiltrosInicias bases its filter ranges on the server
 * date. RemoverColunasTitularDoBoletoSeNecessario reads the general parameters through
 * _servicoDeParametrosGerais to decide whether the holder-name column stays.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.DDAs;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.Pagamentos.Administracoes;

public partial class AdministracaoPagamentoForm : Nampula.UI.Form
{
    private void FormatarParcelasDda()
    {
        // Each ComoX, SetaLaranja or rodape call applies to the field most recently added by
        // IncluirCampo. CodigoDaFilial is added twice: once as the raw code, and once as a combo
        // that looks the code up in _filiais and shows the company name. The discount, fine and
        // interest fields are the only ones that omit the false argument.
        viewParcelaDDA.DefinirColunasCom<Parcela>()
            .IncluirCampo(c => c.NumeroInterno, "N° Pagamento", false)
            .ComoNumerico()
            .QuantidadeNoRodape()
            .ComSetaLaranja(BoLinkedObject.lf_VendorPayment)
            .IncluirCampo(c => c.NumeroManual, "Nr. Documento", false)
            .ComoNumerico()
            .ComSetaLaranja(AoClicarSetaDeDocumento)
            .IncluirCampo(c => c.NumeroNota, "N° da Nota", false)
            .ComoNumerico()
            .ComSetaLaranja(AoClicarSetaDeDocumento)
            .IncluirCampo(c => c.CodigoFornecedor,
                "Código do PN", false)
            .ComSetaLaranja(BoLinkedObject.lf_BusinessPartner)
            .IncluirCampo(c => c.NomeFornecedor, "Nome do Parceiro", false)
            .IncluirCampo(c => c.DataLancamento, "Data de Lançamento", false)
            .ComoData()
            .IncluirCampo(c => c.CpfCnpj, "CPF/CNPJ", false)
            .IncluirCampo(c => c.NumeroDaParcela, "N° da Parcela", false)
            .ComoNumerico()
            .IncluirCampo(c => c.DataVencimento, "Data de Vencimento", false)
            .ComoData()
            .IncluirCampo(c => c.CodigoDaFilial, "Código da Filial", false)
            .IncluirCampo(c => c.CodigoDaFilial, "Filial", false)
            .ComoCombo(_filiais, c => c.Codigo, c => $"{c.NomeDaEmpresa}")
            .IncluirCampo(c => c.Projeto, "Projeto", false)
            .ComSetaLaranja(BoLinkedObject.lf_ProjectCodes)
            .IncluirCampo(c => c.ValorParcela, "Valor da Parcela", false)
            .ComoDecimal()
            .SomarNoRodape()
            .IncluirCampo(c => c.SaldoParcela, "Saldo da Parcela", false)
            .ComoDecimal()
            .SomarNoRodape()
            .IncluirCampo(c => c.PorcentagemDesconto, "% de Desconto")
            .ComoDecimal()
            .IncluirCampo(c => c.ValorDoDesconto, "Valor do Desconto")
            .ComoDecimal()
            .SomarNoRodape()
            .IncluirCampo(c => c.TotalAPagar, "Total a Pagar")
            .ComoDecimal()
            .SomarNoRodape()
            .IncluirCampo(c => c.PorcentagemMulta, "% de Multa")
            .ComoDecimal()
            .IncluirCampo(c => c.ValorMulta, "Valor da Multa")
            .ComoDecimal()
            .SomarNoRodape()
            .IncluirCampo(c => c.PorcentagemJurosMora, "% de Juros")
            .ComoDecimal()
            .IncluirCampo(c => c.ValorDoJurosMora, "Valor de Juros")
            .ComoDecimal()
            .SomarNoRodape()
            .IncluirCampo(c => c.TotalDoPagamento, "Total do Pagamento", false)
            .ComoDecimal()
            .SomarNoRodape()
            .IncluirCampo(c => c.Observacao, "Observação", false)
            .ExibirRodape();

        // The column is looked up by its property name after the grid is built, so renaming
        // NumeroInterno would break this lookup. The footer count set on that column is removed
        // along with it.
        if (_parametroPagamento.NaoUtilizarFuncionalidadeBoletosSap)
        {
            viewParcelaDDA.Columns.Remove(viewParcelaDDA.Columns["NumeroInterno"]);
        }

        // Widths are fitted after the removal, so they reflect only the columns that remain.
        viewParcelaDDA.BestFitColumns();
        viewParcelaDDA.ImprimirNumeroDeLinhas();
    }

    private void DefinirFiltrosInicias()
    {
        // Using the server's clock rather than the local one keeps the defaults the same across
        // workstations. Date drops the time part, so the ranges start at midnight.
        var date = _dataDoServidor.DataAgora().Date;
        // For any day of a month, this gives that month's last day, so each default range runs
        // from today to the end of the current month.
        var dataFim = date.LastDayOfMonth();
        
        // The posting-date range is left empty rather than given a default like the other ranges.
        dataLancamentoInicialEdit.EditValue = "";
        dataLancamentoAteEdit.EditValue = "";
        dataVencimentoInicialEdit.EditValue = date;
        dataVencimentoAteEdit.EditValue = dataFim;
            
        dataVencimentoDdaInicialEdit.EditValue = date;
        dataVencimentoDdaFinalEdit.EditValue = dataFim;
        
        dataDaPrevisaDeEdit.EditValue = date;
        dataPrevisaoAteEdit.EditValue = dataFim;
        // The status combo is filled from _status, alongside the DDA forecast range set just
        // above.
        comboBoxSimpleStatusDDA.PreencherComboDeStatusDDA(_status);
        
        dataVencimentoTrasnfDeEdit.EditValue = date;
        dataVencimentoTrasnfAteEdit.EditValue = dataFim;
    }

    private void RemoverColunasTitularDoBoletoSeNecessario()
    {
        var parametroGeral = this._servicoDeParametrosGerais.Obter();
        // The column is kept only when parameters exist and the flag is on. A null result also
        // removes it.
        if (parametroGeral != null && parametroGeral.HabilitarPropriedadeDados) return;
        // The column is found by the name DonoTitularNome, so that name must match the grid's
        // field name.
        gridViewDeBoletos.Columns.Remove(gridViewDeBoletos.Columns["DonoTitularNome"]);
    }
}
