/*
 * Lists, for one consolidator and a transaction period, the fee analysis rows that the card
 * movement service returns. The constructor checks read access, fills the consolidator combo, sets
 * default dates and defines the grid columns. The Listar click builds a filter from those
 * controls, validates it and binds the service result to the grid.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.ConciliacaoDeCartao.AnaliseComissaoTarifas;

/// <summary>
/// The screen of TortaRia > Conciliação de Cartão > Análise de Comissões: a consolidator's card sales,
/// cancellations and instalments of a transaction period, each with the fee the acquirer charged beside
/// the one its contract's product sets (ServicoDeMovimentoDeCartao's analysis).
/// </summary>
public partial class AnaliseComissaoTarifaForm : Nampula.UI.Form
{
    private readonly IServicoDeMovimentoDeCartao _servicoDeMovimentoDeCartao;

    public AnaliseComissaoTarifaForm(IServicoDeMovimentoDeCartao servicoDeMovimentoDeCartao, ITodosConsolidadorDeCartao todosConsolidadorDeCartao, IPermissao permissao)
    {
        InitializeComponent();
        _servicoDeMovimentoDeCartao = servicoDeMovimentoDeCartao;
        // Read-only access to card conciliation is checked before the screen loads its data.
        permissao.TemPermisssao(Seguranca.ConciliacaoDeCartao, TipoDePermissaoEnum.SomenteLeitura, true);

        // Each combo item carries the consolidator's code as its value, shown as "code - name";
        // the click reads that code back as a string.
        cbConsolidador.PreencherComboCom(todosConsolidadorDeCartao.ObterTodos(), c => c.Codigo, c => c.Codigo + " - " + c.Nome);
        // The default window runs from 30 days ago through today.
        txtDataDe.DateTime = DateTime.Today.AddDays(-30);
        txtDataAte.DateTime = DateTime.Today;
        // Each column is bound by expression to an AnaliseComissaoTarifa property, so the service
        // must return items of that type for the grid to show them.
        viewAnalise.DefinirColunasCom<AnaliseComissaoTarifa>()
            .IncluirCampo(a => a.CodigoMovimento, "Movimento")
            .IncluirCampo(a => a.ContratoCodigo, "Contrato")
            .IncluirCampo(a => a.Operadora, "Operadora")
            .IncluirCampo(a => a.Produto, "Produto")
            .IncluirCampo(a => a.DataDaTransacao, "Data da Transação").ComoData()
            .IncluirCampo(a => a.NumeroDoComprovante, "Comprovante")
            .IncluirCampo(a => a.NumeroDaParcela, "Parcela")
            .IncluirCampo(a => a.ValorDaVenda, "Valor da Venda").ComoDecimal()
            .IncluirCampo(a => a.TaxaAdquirente, "Taxa da Adquirente").ComoDecimal()
            .IncluirCampo(a => a.PercentualTaxaAdministracao, "% Adquirente").ComoDecimal()
            .IncluirCampo(a => a.PercentualTaxaContratada, "% Contratada").ComoDecimal()
            .IncluirCampo(a => a.ValorTaxaContratada, "Taxa Contratada").ComoDecimal()
            .IncluirCampo(a => a.DiferencaTaxaContratada, "Diferença").ComoDecimal()
            .IncluirCampo(a => a.ValorLiquidoVenda, "Valor Líquido").ComoDecimal();
    }

    private void btListar_Click(object sender, EventArgs e)
    {
        try
        {
            // FirstHour is applied to the start date and LastHour to the end date, so the bounds
            // sit at the edges of the chosen days rather than at the editors' raw times.
            var filtro = new FiltroMovimentoDeCartao
            {
                ConsolidadorCodigo = cbConsolidador.ObterCodigo<string>(),
                DataTransacaoInicio = txtDataDe.DateTime.FirstHour(),
                DataTransacaoTermino = txtDataAte.DateTime.LastHour()
            };
            // With nothing selected, the code is null or empty and this throws before the service
            // is called. The catch shows the message and the grid keeps its previous rows.
            if (string.IsNullOrEmpty(filtro.ConsolidadorCodigo))
                throw new Exception("Nenhum consolidador selecionado!");
            grdAnalise.DataSource = _servicoDeMovimentoDeCartao.ObterAnaliseComissaoTarifa(filtro);
            // Widths are fitted after each binding; ColumnAutoWidth is off in the layout, so the
            // columns keep these widths.
            viewAnalise.BestFitColumns();
        }
        catch (Exception ex)
        {
            // Any failure, whether validation or the service call, ends here and leaves the grid
            // as it was.
            ShowMessageError(ex, false);
        }
    }
}
