/*
 * Builds a read-only sales analysis window in code: Campo lays out each labelled filter, a Listar
 * button runs the query, and a grid shows the result. Listar turns the consolidator, branch and
 * sale dates into a sales FiltroMovimentoDeCartao and binds what the movement service returns for
 * the analysis. The permission check runs before any control is built, and only the movement
 * service is kept for later calls.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.ConciliacaoDeCartao.StatusDeMovimentosDeCartao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.UI.ConciliacaoDeCartao.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using System;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda
{
    /// <summary>
    /// The sales analysis: the sales of a consolidator and branch in a period, grouped by the
    /// movement service, with their gross, discount and net values.
    /// </summary>
    public class RelatorioAnaliseDeVendaForm : Nampula.UI.Form
    {
        private readonly IServicoDeMovimentoDeCartao _servicoDeMovimentoDeCartao;
        private readonly Nampula.UI.ComboBoxSimple consolidadorCombo = new();
        private readonly Nampula.UI.ComboBoxSimple filialCombo = new();
        private readonly Nampula.UI.EditDateTime vendaInicioEdit = new();
        private readonly Nampula.UI.EditDateTime vendaFinalEdit = new();
        private readonly Nampula.UI.DataGrid grdRelatorio = new();

        public RelatorioAnaliseDeVendaForm(IServicoDeContratoDeCartaoDeCredito servicoDeContratoDeCartaoDeCredito,
            ITodosStatusDoMovimentoDeCartao todosStatusDoMovimentoDeCartao,
            ITodosConsolidadorDeCartao todosConsolidadorDeCartao,
            IServicoDeMovimentoDeCartao servicoDeMovimentoDeCartao,
            ITodasAsFiliais todasAsFiliais,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            ITodasAsFilialDoContrato todasAsFilialDoContrato,
            ITodasAsOperadoras todasAsOperadoras,
            IPermissao permissao)
        {
            // Runs first, so the permission is checked before any control is created or any list
            // is loaded.
            permissao.TemPermisssao(Seguranca.ConciliacaoDeVendas, TipoDePermissaoEnum.SomenteLeitura);
            _servicoDeMovimentoDeCartao = servicoDeMovimentoDeCartao;

            Text = "Análise de Venda";
            ClientSize = new System.Drawing.Size(900, 520);
            // Two columns of filters, the left at x 6 and the right at x 450, in rows at y 8 and y
            // 34; the button and the grid sit below them.
            Campo("Consolidador", consolidadorCombo, 6, 8);
            Campo("Filial", filialCombo, 450, 8);
            Campo("Data da venda", vendaInicioEdit, 6, 34);
            Campo("Até", vendaFinalEdit, 450, 34);
            var listar = new Nampula.UI.Button { Text = "Listar" };
            listar.SetBounds(6, 62, 86, 24);
            listar.Click += (sender, args) => Listar();
            Controls.Add(listar);
            // The grid gets a GridView as its main view, tied back to this control through
            // GridControl, before it is placed.
            grdRelatorio.MainView = new DevExpress.XtraGrid.Views.Grid.GridView { GridControl = grdRelatorio };
            grdRelatorio.SetBounds(6, 92, 888, 420);
            Controls.Add(grdRelatorio);

            consolidadorCombo.PreencherComboCom(todosConsolidadorDeCartao.ObterTodos(), o => o.Codigo, (ConsolidadorDeCartao o) => o.Codigo + " - " + o.Nome);
            // The branch combo is enabled and filled only when multiple branches are on. Otherwise
            // it stays empty, its EditValue stays null and Listar sets no branch.
            filialCombo.Enabled = detalhesDaEmpresa.Obter().MultiplasFiliaisAtivada;
            if (filialCombo.Enabled)
                filialCombo.PreencherComboCom(todasAsFiliais.ObterTodas(), f => f.Codigo, (Filial f) => ConciliacaoDeVendaForm.FormataFilial(f));
        }

        /// <summary>
        /// Places the label 3 pixels below the field's top and 110 wide, and the field 115 pixels
        /// to its right and 300 wide. For a field at (6, 8), the label sits at (6, 11) and the
        /// field at (121, 8).
        /// </summary>
        private void Campo(string titulo, Control campo, int esquerda, int topo)
        {
            var rotulo = new Nampula.UI.StaticText { Text = titulo, LinkedTo = campo };
            rotulo.SetBounds(esquerda, topo + 3, 110, 18);
            campo.SetBounds(esquerda + 115, topo, 300, 20);
            Controls.Add(rotulo);
            Controls.Add(campo);
        }

        /// <summary>
        /// Errors are shown as messages, and the finally resets the cursor even on failure.
        /// </summary>
        private void Listar()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var filtro = new FiltroMovimentoDeCartao
                {
                    Origem = (int)TipoDeConciliacao.Venda,
                    ConsolidadorCodigo = consolidadorCombo.EditValue == null ? null : consolidadorCombo.ObterCodigoGenerico<string>(),
                    DataTransacaoInicio = vendaInicioEdit.EditValue as DateTime?,
                    DataTransacaoTermino = vendaFinalEdit.EditValue as DateTime?
                };
                // With no branch chosen, FilialIds keeps the filter's own default.
                if (filialCombo.EditValue != null)
                    filtro.FilialIds = [filialCombo.ObterCodigoGenerico<int>()];

                grdRelatorio.DataSource = _servicoDeMovimentoDeCartao.ObterRelatorioAnaliseDeVenda(filtro);
            }
            catch (Exception erro)
            {
                ShowMessageError(erro);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
