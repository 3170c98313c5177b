/*
 * Sets up two DevExpress grids on the bank statement configuration form: one for the
 * configuration's categories and one for the bank accounts under a category. Both grids get typed
 * columns, an export menu and a delete menu, and deleting a row in either grid switches the form
 * to update mode. In the category grid, the account, project, cost-centre and transaction-code
 * columns get pick lists. The five dimension lists share one source and are narrowed, just before
 * they open, to the dimension that matches the clicked column. Picking a transitory account writes
 * both its code and its name into the focused category and then redraws the grid.
 */
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoBancaria;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;

namespace MeldeVel.UI.ConciliacaoBancaria.Configuracoes
{
    public partial class ExtratoConfiguracaoForm : Form
    {
        /// <summary>
        /// Supplies the five dimension ids that ObterCodigoDimensao maps the Dimensao1 to Dimensao5
        /// columns onto; in this code it is only read.
        /// </summary>
        private readonly IServicoDeSboCentroDeCusto _servicoDeSboCentroDeCusto;

        /// <summary>
        /// Sets up the category grid of a configuration: the kinds are combos over their
        /// enumerators, the accounts, project and dimensions get their pick lists, and moving to
        /// another category keeps the edits of the one left and shows the accounts of the new one.
        /// </summary>
        private void FormataGridCategorias()
        {
            // The Columns["..."] lookups in CriarListaDeSelecaoParaCategoria find these columns by
            // the property names used here, so renaming a property means changing the matching
            // string there too. Each combo stores the enumerator ID converted to int and shows its
            // Description.
            viewDeCategorias.DefinirColunasCom<ExtratoConfiguracaoCategoria>()
                .IncluirCampo(c => c.CategoriaCodigo, "Categoria").PermitirEdicao()
                .IncluirCampo(c => c.CategoriaDescricao, "Descrição").PermitirEdicao()
                .IncluirCampo(c => c.TipoOperacao, "Tipo de Operação").PermitirEdicao()
                    .ComoCombo(_todosOsEnumeradores.ObterTodos<ExtratoTipoOperacaoEnum>(), e => e.ID.To<int>(), e => e.Description)
                .IncluirCampo(c => c.TipoLancamento, "Tipo de Lançamento").PermitirEdicao()
                    .ComoCombo(_todosOsEnumeradores.ObterTodos<ExtratoTipoLancamentoEnum>(), e => e.ID.To<int>(), e => e.Description)
                .IncluirCampo(c => c.OrigemContaContabil, "Origem da Conta Contábil").PermitirEdicao()
                    .ComoCombo(_todosOsEnumeradores.ObterTodos<ExtratoOrigemDaContaContabilEnum>(), e => e.ID.To<int>(), e => e.Description)
                .IncluirCampo(c => c.ContaContabil, "Conta Contábil").PermitirEdicao()
                .IncluirCampo(c => c.ContaContabilDescricao, "Descrição da Conta").PermitirEdicao()
                .IncluirCampo(c => c.ContaTransitoria, "Conta Transitória").PermitirEdicao()
                .IncluirCampo(c => c.ContaTransitoriaDescricao, "Descrição da Conta Transitória").PermitirEdicao()
                .IncluirCampo(c => c.CriterioDeConcilicao, "Critério de Conciliação").PermitirEdicao()
                    .ComoCombo(_todosOsEnumeradores.ObterTodos<ExtratoCriterioConciliacaoEnum>(), e => e.ID.To<int>(), e => e.Description)
                .IncluirCampo(c => c.TransacaoIdentificada, "Transação Identificada").PermitirEdicao()
                    .ComoCombo(_todosOsEnumeradores.ObterTodos<ExtratoTransacaoIdentificadaEnum>(), e => e.ID.To<int>(), e => e.Description)
                .IncluirCampo(c => c.TipoGerarCreditoRegistroNaoIdentificado, "Crédito Não Identificado").PermitirEdicao()
                    .ComoCombo(_todosOsEnumeradores.ObterTodos<ExtratoGerarCreditoRegistroNaoIdentificadoEnum>(), e => e.ID.To<int>(), e => e.Description)
                .IncluirCampo(c => c.CodigoTransacao, "Código de Transação").PermitirEdicao()
                .IncluirCampo(c => c.Projeto, "Projeto").PermitirEdicao()
                .IncluirCampo(c => c.Dimensao1, "Dimensão 1").PermitirEdicao()
                .IncluirCampo(c => c.Dimensao2, "Dimensão 2").PermitirEdicao()
                .IncluirCampo(c => c.Dimensao3, "Dimensão 3").PermitirEdicao()
                .IncluirCampo(c => c.Dimensao4, "Dimensão 4").PermitirEdicao()
                .IncluirCampo(c => c.Dimensao5, "Dimensão 5").PermitirEdicao();

            // The export menu and the delete menu are attached after the columns are defined, so
            // both work on the full column set.
            viewDeCategorias.CreateMenuExport();
            // Removing a category through this menu calls AtualizarModoParaUpdate, so the deletion
            // is treated as a change to the configuration.
            viewDeCategorias.IncluirMenuDeExclusao((s, e) => AtualizarModoParaUpdate());
            // Subscribed with +=, so running FormataGridCategorias a second time would make the
            // handler fire twice on each row change.
            viewDeCategorias.FocusedRowChanged += ViewDeCategoria_FocusedRowChanged;
            // Must come after the column definitions above, because it looks each column up by its
            // field name.
            CriarListaDeSelecaoParaCategoria();
        }

        /// <summary>
        /// Lays out the account grid for a category. Agencia and ContaBancaria link to house bank
        /// accounts through orange arrows. Historico is the only column without PermitirEdicao, and
        /// its arrow goes to SetaLaranjaParaContaHistoricoContas instead of a fixed linked object.
        /// </summary>
        private void FormataGridContasDaCategoria()
        {
            viewDeContas.DefinirColunasCom<ExtratoConfiguracaoCategoriaConta>()
                .IncluirCampo(c => c.Agencia, "Agência").PermitirEdicao().ComSetaLaranja(BoLinkedObject.lf_HouseBankAccounts)
                .IncluirCampo(c => c.ContaBancaria, "Conta Bancária").PermitirEdicao().ComSetaLaranja(BoLinkedObject.lf_HouseBankAccounts)
                .IncluirCampo(c => c.ContaContabil, "Conta Contábil Contrapartida").PermitirEdicao()
                .IncluirCampo(c => c.ContaTransitoria, "Conta Transitória Contrapartida").PermitirEdicao()
                .IncluirCampo(c=>c.HistoricoContaContabil,"Histórico").ComSetaLaranja(SetaLaranjaParaContaHistoricoContas)
                .IncluirCampo(c => c.Projeto, "Projeto").PermitirEdicao()
                .IncluirCampo(c => c.Dimensao1, "Dimensão 1").PermitirEdicao()
                .IncluirCampo(c => c.Dimensao2, "Dimensão 2").PermitirEdicao()
                .IncluirCampo(c => c.Dimensao3, "Dimensão 3").PermitirEdicao()
                .IncluirCampo(c => c.Dimensao4, "Dimensão 4").PermitirEdicao()
                .IncluirCampo(c=>c.Dimensao5,"Dimensão 5").PermitirEdicao();
          
            // Attaches the same export and delete menus as the category grid, plus handlers for
            // cell edits and for new rows.
            viewDeContas.CreateMenuExport();
            viewDeContas.CellValueChanged += ViewDeContas_CellValueChanged;
            viewDeContas.IncluirMenuDeExclusao((s,e)=> AtualizarModoParaUpdate());
            viewDeContas.InitNewRow += ViewDeContas_InitNewRow;
            // Comes last for the same reason as in FormataGridCategorias: the pick lists need the
            // columns to exist already.
            CriarListaDeSelecaoESetaLaranjaParaCategoriaConta();
        }
        private void CriarListaDeSelecaoParaCategoria()
        {

            // The two parameters use the same account list and differ only in the property they
            // are built with ("Codigo" or "Nome"). This lets both the code column and the
            // description column open the account list.
            var parameterContaContabil = new ListaDeSelecaoParametroSboContaContabil("Codigo");
            var parameterDescricaoContaContabil = new ListaDeSelecaoParametroSboContaContabil("Nome");
            var contaContabilColuna = viewDeCategorias.Columns["ContaContabil"];
            // The null before-callback means the account list opens unfiltered.
            // AposSelecionarContaContabil runs after a choice, and the orange arrow links the
            // column to GL accounts.
            contaContabilColuna.CriarListaDeSelecaoPara(viewDeCategorias, this, _listaDeSelecaoSboContaContabil, parameterContaContabil, null, AposSelecionarContaContabil);
            contaContabilColuna.ComoSetaLaranja(BoLinkedObject.lf_GLAccounts);

            // Uses the same list and the same after-callback as the code column, but with the
            // name-based parameter.
            var contaDescricaoContabilColoma = viewDeCategorias.Columns["ContaContabilDescricao"];
            contaDescricaoContabilColoma.CriarListaDeSelecaoPara(viewDeCategorias, this, _listaDeSelecaoSboContaContabil, parameterDescricaoContaContabil, null, AposSelecionarContaContabil);
     
            var parameterProjeto = new ListaDeSelecaoParametroSboProjeto("PrjCode");
            var colunaProjeto = viewDeCategorias.Columns["Projeto"];
            // Project picks go to AposSelecionarProjetoParaCategoria, and the orange arrow opens
            // project codes.
            colunaProjeto.CriarListaDeSelecaoPara(viewDeCategorias, this, _listaDeSelecaSboProjeto, parameterProjeto,null, AposSelecionarProjetoParaCategoria);
            colunaProjeto.ComoSetaLaranja(BoLinkedObject.lf_ProjectCodes);

            // One parameter instance is shared by all five dimension columns. What sets the
            // columns apart is AntesDeSelecionarCentroDeCusto, which receives the column and
            // filters by that column's dimension.
            var parameterCentroCusto = new ListaDeSelecaoParametroSboCentroDeCusto("Codigo");


            var colunaDimensao1 = viewDeCategorias.Columns["Dimensao1"];
            // For example, opening the list on Dimensao3 adds the condition DimensaoId ==
            // _servicoDeSboCentroDeCusto.DimensaoId3. Each column also has its own after-callback,
            // so a choice goes back to the right dimension field.
            colunaDimensao1.CriarListaDeSelecaoPara(viewDeCategorias, this, _listaDeSelecaSboCentroDeCusto, parameterCentroCusto, AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoCategoriaDimensao1);

            var colunaDimensao2 = viewDeCategorias.Columns["Dimensao2"];
            colunaDimensao2.CriarListaDeSelecaoPara(viewDeCategorias, this, _listaDeSelecaSboCentroDeCusto, parameterCentroCusto, AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoCategoriaDimensao2);

            var colunaDimensao3 = viewDeCategorias.Columns["Dimensao3"];
            colunaDimensao3.CriarListaDeSelecaoPara(viewDeCategorias, this, _listaDeSelecaSboCentroDeCusto, parameterCentroCusto, AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoCategoriaDimensao3);

            var colunaDimensao4 = viewDeCategorias.Columns["Dimensao4"];
            colunaDimensao4.CriarListaDeSelecaoPara(viewDeCategorias, this, _listaDeSelecaSboCentroDeCusto, parameterCentroCusto, AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoCategoriaDimensao4);

            var colunaDimensao5 = viewDeCategorias.Columns["Dimensao5"];
            colunaDimensao5.CriarListaDeSelecaoPara(viewDeCategorias, this, _listaDeSelecaSboCentroDeCusto, parameterCentroCusto, AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoCategoriaDimensao5);

            var contaTransitriaCategoiaColoma = viewDeCategorias.Columns["ContaTransitoria"];
            // Reuses the code-based account parameter, but after a choice it goes to
            // AposSelecionarContaTransitoria instead of the GL account handler.
            contaTransitriaCategoiaColoma.CriarListaDeSelecaoPara(viewDeCategorias, this, _listaDeSelecaoSboContaContabil, parameterContaContabil, null, AposSelecionarContaTransitoria);
            contaTransitriaCategoiaColoma.ComoSetaLaranja(BoLinkedObject.lf_GLAccounts);
        
            var contaTransitriaCategoiaDescricaoColoma = viewDeCategorias.Columns["ContaTransitoriaDescricao"];
            // The description column shares that callback, so a pick from either column sets both
            // the transitory code and its description.
            contaTransitriaCategoiaDescricaoColoma.CriarListaDeSelecaoPara(viewDeCategorias, this, _listaDeSelecaoSboContaContabil, parameterDescricaoContaContabil, null, AposSelecionarContaTransitoria);
     
            var parameterCodigoTransacao = new ListaDeSelecaoParametroCodigoTransacao("Codigo");
            var codigoTransacaoCategoiaColoma = viewDeCategorias.Columns["CodigoTransacao"];
            // The transaction code list has no filter, and a choice goes to
            // AposSelecionarCategoriaCodigoTransacao.
            codigoTransacaoCategoiaColoma.CriarListaDeSelecaoPara(viewDeCategorias, this, _listaDeSelecaSboCodigoTransacao,
                parameterCodigoTransacao, null, AposSelecionarCategoriaCodigoTransacao);

        }

        /// <summary>
        /// Runs before a dimension pick list opens and narrows the cost centres to the dimension of
        /// the clicked column. Any exception, including a bad cast in ObterCodigoDimensao, goes to
        /// ShowMessageError and is not rethrown.
        /// </summary>
        private void AntesDeSelecionarCentroDeCusto(object colunaArg, ListaDeSelecaoEventArg<MeldeVel.Dominio.Sbo.CentrosDeCusto.SboCentroDeCusto> centroDeCustoArg)
        {
            try
            {
                var codigoDimensao = ObterCodigoDimensao(colunaArg);
                var condicao = new CondicaoListaDeSelecao()
                {
                    Operacao = CondicaoOperacaoEnum.Igual,
                    Propriedade = nameof(SboCentroDeCusto.DimensaoId),
                    ValorDaPropriedade = codigoDimensao
                };
                // Assigns a new list with exactly one equality condition, replacing any conditions
                // the argument already held.
                centroDeCustoArg.CondicaoLista = new List<CondicaoListaDeSelecao>() { condicao };

            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }
        private int ObterCodigoDimensao(object coluna)
        {

            // The direct cast throws if the argument is not a GridColumn. Here the only caller
            // catches that exception.
            var column = (GridColumn)coluna;

            // The column's FieldName picks the service's dimension id. Any other name falls back
            // to DimensaoId1, so an unexpected column is filtered as dimension 1 and no error is
            // raised.
            return column.FieldName switch
            {
                "Dimensao1" => _servicoDeSboCentroDeCusto.DimensaoId1,
                "Dimensao2" => _servicoDeSboCentroDeCusto.DimensaoId2,
                "Dimensao3" => _servicoDeSboCentroDeCusto.DimensaoId3,
                "Dimensao4" => _servicoDeSboCentroDeCusto.DimensaoId4,
                "Dimensao5" => _servicoDeSboCentroDeCusto.DimensaoId5,
                _ => _servicoDeSboCentroDeCusto.DimensaoId1
            };
        }
     
        /// <summary>
        /// Runs after a choice in either transitory-account column and copies the chosen account's
        /// Codigo and Nome into the focused category.
        /// </summary>
        private void AposSelecionarContaTransitoria(object arg1, ListaDeSelecaoEventArg<ContaContabilDoSap> sboContaContabilArg)
        {
            try
            {
                // Nothing is selected when the list closes without a choice, so the row stays
                // unchanged.
                if (sboContaContabilArg.ObjetoSelecionado == null) return;

                // The as cast yields null when no row has focus or when the focused row is not a
                // category, and then nothing is written.
                var focusedRow = viewDeCategorias.GetFocusedRow() as ExtratoConfiguracaoCategoria;

                if (focusedRow == null) return;

                focusedRow.ContaTransitoria = sboContaContabilArg.ObjetoSelecionado.Codigo;
                focusedRow.ContaTransitoriaDescricao = sboContaContabilArg.ObjetoSelecionado.Nome;

                // The values were written straight to the object rather than through the grid, so
                // RefreshData is needed for them to show.
                viewDeCategorias.RefreshData();
            }
            catch (Exception ex)
            {
                // Errors are shown to the user without being rethrown, so a failed write leaves
                // the row as it was before the failing line.
                ShowMessageError(ex, false);
            }
      
        }
    }
}
