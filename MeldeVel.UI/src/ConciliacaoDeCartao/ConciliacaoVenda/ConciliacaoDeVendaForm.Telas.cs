/*
 * Drives the sales side of the card conciliation screen: it fills the filter combos, lists
 * imported sales files from the file filters, approves or removes the selected files, and lists
 * sales movements split into open and processed grids. Each list reads its filter controls, calls
 * a service and binds the result to a grid. Each action reads the selected rows back, calls the
 * service and then lists again, so the grids show the new state. PreparaTela must run before the
 * movement list, because it fills _filiais, which AplicarFiltroDeMovimentoDeCartao reads when only
 * the user's branches are shown.
 */
using DevExpress.XtraEditors;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.UI.ConciliacaoDeCartao.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda
{
    /// <summary>
    /// The screen's set-up, the file list with its approve and remove actions, and the sales
    /// movements of the conciliation tab.
    /// </summary>
    public partial class ConciliacaoDeVendaForm
    {
        private void PreparaTela()
        {
            DefinirEscolhasParaComoboDeStatusDoArquivo();
            DefinirEscolhasParaComoboDeStatusDaConciliacao();

            // One fetch of consolidators feeds both the file-tab and the conciliation-tab combos.
            // Each item's value is the code and its text is code and name, so code 7 named X shows
            // as "7 - X".
            var consolidadores = _todosConsolidadorDeCartao.ObterTodos();
            consolidadorCombo.PreencherComboCom(consolidadores, o => o.Codigo, (ConsolidadorDeCartao o) => o.Codigo + " - " + o.Nome);
            consolidadorConciliacaoCombo.PreencherComboCom(consolidadores, o => o.Codigo, (ConsolidadorDeCartao o) => o.Codigo + " - " + o.Nome);

            // With the user's branches only, the branch list holds the branches linked to the user.
            _filiais = _todasAsFiliais.ObterTodas();
            if (_exibirSomenteTituloFilialUsuario)
            {
                _filiaisUsuario = _todasFilialUsuario.ObterPor(_usuarioConectado.UserName);
                // A branch stays when any of the user's links carries its code. Since the filter
                // runs over the branch list, several links to the same branch still keep it only
                // once.
                _filiais = _filiais.Where(f => _filiaisUsuario.Any(u => u.FilialCodigo == f.Codigo)).ToList();
            }

            // The "all branches" entry goes first, with _codigoParaTodasAsFiliais as its code; the
            // movement filter reads that code, like an empty choice, as no single branch.
            var filiais = new List<Filial> { new Filial { Codigo = _codigoParaTodasAsFiliais, NomeDaEmpresa = "Todas as Filiais" } };
            filiais.AddRange(_filiais);
            filialCombo.PreencherComboCom(filiais, f => f.Codigo, (Filial f) => FormataFilial(f));

            // Multiple selection lets the approve, remove, receivables and undo actions take every
            // selected row at once.
            ViewArquivos.OptionsSelection.MultiSelect = true;
            ViewExtratoAdquirente.OptionsSelection.MultiSelect = true;
            ViewMovimentoConciliado.OptionsSelection.MultiSelect = true;
            // Wrapped in ExecutarComMensagem so that a failure in the filter shows as a message
            // and the cursor comes back.
            cmdListarConciliacao.Click += (sender, args) => ExecutarComMensagem(AplicarFiltroDeMovimentoDeCartao);
        }

        private void PreenchimentoDasTelasEPesquisasAntesDoLoad()
        {
            ExecutarComMensagem(CarregarGridDeArquivos);
        }

        /// <summary>
        /// Runs acao under the wait cursor. Any exception is shown and swallowed, so callers never
        /// learn that it failed; the finally puts the cursor back either way.
        /// </summary>
        private void ExecutarComMensagem(Action acao)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                acao();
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

        /// <summary>
        /// Resets the file filters to their widest form: no dates, no consolidator and every status
        /// checked. The grid is emptied but not listed again until the user lists.
        /// </summary>
        private void LimparConciliacaoButton_Click(object sender, EventArgs e)
        {
            dataDeCriacaoInicialEdit.EditValue = null;
            dataDeCriacaoFinalEdit.EditValue = null;
            dataDoExtratoInicialEdit.EditValue = null;
            dataDoExtratoFinalEdit.EditValue = null;
            consolidadorCombo.EditValue = null;
            foreach (var item in ckbComboBoxEditArquivoStatus.Properties.Items)
                item.CheckState = CheckState.Checked;
            grdArquivos.DataSource = null;
        }

        private void ListarArquivoButton_Click(object sender, EventArgs e) => ExecutarComMensagem(CarregarGridDeArquivos);

        /// <summary>
        /// Unlike the button, this runs without ExecutarComMensagem, so an error reaches the
        /// caller.
        /// </summary>
        private void CarregaGrid() => CarregarGridDeArquivos();

        /// <summary>
        /// The sales files that meet the filters, one row a file; the row's
        /// ImportacaoDeMovimentoDeCartaoId is the file's code, which the approval actions read.
        /// </summary>
        private void CarregarGridDeArquivos()
        {
            // Only checked statuses count. With none checked the list is empty, Contains fails for
            // every file and the grid comes up empty.
            var status = ckbComboBoxEditArquivoStatus.Properties.Items
                .Where(i => i.CheckState == CheckState.Checked).Select(i => Convert.ToInt32(i.Value)).ToList();
            // An empty combo gives null, and the consolidator test below then lets every file
            // through.
            var consolidador = consolidadorCombo.EditValue == null ? null : consolidadorCombo.ObterCodigoGenerico<string>();
            // The as-cast gives null when an editor holds no date, which turns that bound off.
            var criacaoInicial = dataDeCriacaoInicialEdit.EditValue as DateTime?;
            var criacaoFinal = dataDeCriacaoFinalEdit.EditValue as DateTime?;
            var extratoInicial = dataDoExtratoInicialEdit.EditValue as DateTime?;
            var extratoFinal = dataDoExtratoFinalEdit.EditValue as DateTime?;

            // All files are loaded and then filtered in memory. Dates compare by day, so both
            // bounds are inclusive: a final creation date of the 10th still keeps a file created
            // on the 10th at 18:30.
            var arquivos = _servicoDeImportacaoDeMovimentoDeCartao.ObterPor()
                .Where(a => a.TipoDeConciliacaoEnum == TipoDeConciliacao.Venda && status.Contains(a.Status))
                .Where(a => string.IsNullOrEmpty(consolidador) || a.ConsolidadorCodigo == consolidador)
                .Where(a => (criacaoInicial == null || a.DataDeCriacao.Date >= criacaoInicial.Value.Date) && (criacaoFinal == null || a.DataDeCriacao.Date <= criacaoFinal.Value.Date))
                .Where(a => (extratoInicial == null || a.DataDoArquivo.Date >= extratoInicial.Value.Date) && (extratoFinal == null || a.DataDoArquivo.Date <= extratoFinal.Value.Date))
                .ToList();

            // ObterArquivosSelecionados reads the id column by its name, so that name must stay as
            // it is; Status holds the enum's name for display.
            var tabela = new DataTable();
            tabela.Columns.Add("ImportacaoDeMovimentoDeCartaoId", typeof(int));
            tabela.Columns.Add("Consolidador", typeof(string));
            tabela.Columns.Add("NomeDoArquivo", typeof(string));
            tabela.Columns.Add("DataDoArquivo", typeof(DateTime));
            tabela.Columns.Add("DataDeCriacao", typeof(DateTime));
            tabela.Columns.Add("Usuario", typeof(string));
            tabela.Columns.Add("Status", typeof(string));
            foreach (var arquivo in arquivos)
                tabela.Rows.Add(arquivo.Codigo, arquivo.ConsolidadorCodigo, arquivo.NomeDoArquivo, arquivo.DataDoArquivo,
                    arquivo.DataDeCriacao, arquivo.UsuarioDoProcesso, arquivo.StatusEnum.ToString());

            grdArquivos.DataSource = tabela;
        }

        /// <summary>
        /// Each selected row's id is reloaded through the service, one call per row; the rows must
        /// be DataRows of the table built in CarregarGridDeArquivos.
        /// </summary>
        private List<ImportacaoDeMovimentoDeCartao> ObterArquivosSelecionados() =>
            ViewArquivos.GetSelectedRows()
                .Select(i => _servicoDeImportacaoDeMovimentoDeCartao.ObterPor(Convert.ToInt32(ViewArquivos.GetDataRow(i)["ImportacaoDeMovimentoDeCartaoId"])))
                .ToList();

        /// <summary>
        /// An empty selection throws so that the catch shows its text. Answering no returns early,
        /// yet the finally still lists the files again. Files are removed one at a time, so a
        /// failure leaves the earlier ones removed and skips the rest.
        /// </summary>
        private void cmdRemover_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.ConciliacaoDeVendas, TipoDePermissaoEnum.Completa);
                var arquivos = ObterArquivosSelecionados();
                if (!arquivos.Any()) throw new Exception("Selecione os arquivos para remover!");
                if (!ConfirmQuertion("Tem certeza que deseja remover o(s) arquivo(s)?")) return;
                arquivos.ForEach(_servicoDeImportacaoDeMovimentoDeCartao.Remover);
                ShowSucessfullMessage();
            }
            catch (Exception erro)
            {
                ShowMessageError(erro);
            }
            finally
            {
                CarregarGridDeArquivos();
            }
        }

        /// <summary>
        /// Same flow as removing, without the confirmation. The wait cursor starts only after the
        /// selection is checked, and a failing file stops the files after it.
        /// </summary>
        private void cmdAprovar_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.ConciliacaoDeVendas, TipoDePermissaoEnum.Completa);
                var arquivos = ObterArquivosSelecionados();
                if (!arquivos.Any()) throw new Exception("Selecione os arquivos para aprovar!");
                Cursor.Current = Cursors.WaitCursor;
                arquivos.ForEach(_servicoDeImportacaoDeMovimentoDeCartao.Aprovar);
                ShowSucessfullMessage();
            }
            catch (Exception erro)
            {
                ShowMessageError(erro);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                CarregarGridDeArquivos();
            }
        }

        /// <summary>
        /// Refresh repaints the label at once, so each message the service passes shows before the
        /// processing call returns.
        /// </summary>
        private void AtualizarProgresso(string mensagem)
        {
            lblMsgProcessamento.Text = mensagem;
            lblMsgProcessamento.Refresh();
        }

        /// <summary>
        /// The sales movements that meet the conciliation filters: the open ones in the acquirer's
        /// statement, the processed (conciliated) ones below.
        /// </summary>
        private void AplicarFiltroDeMovimentoDeCartao()
        {
            // Built from the conciliation tab's own controls, separate from the file filters; an
            // empty combo or date leaves that field null.
            var filtro = new FiltroMovimentoDeCartao
            {
                Origem = (int)TipoDeConciliacao.Venda,
                ConsolidadorCodigo = consolidadorConciliacaoCombo.EditValue == null ? null : consolidadorConciliacaoCombo.ObterCodigoGenerico<string>(),
                DataTransacaoInicio = vendaInicioEdit.EditValue as DateTime?,
                DataTransacaoTermino = vendaFinalEdit.EditValue as DateTime?,
                StatusIds = ckbStatusDaConciliacao.Properties.Items
                    .Where(i => i.CheckState == CheckState.Checked).Select(i => Convert.ToInt32(i.Value)).ToList()
            };

            // No choice counts as all branches. A chosen branch 3 gives [3]; all branches with
            // only the user's branches shown gives the codes in _filiais; otherwise the list is
            // empty.
            var filial = filialCombo.EditValue == null ? _codigoParaTodasAsFiliais : filialCombo.ObterCodigoGenerico<int>();
            filtro.FilialIds = filial != _codigoParaTodasAsFiliais ? [filial]
                : _exibirSomenteTituloFilialUsuario ? _filiais.Select(f => f.Codigo).ToList() : [];

            // One query, split in memory: every status other than Processado goes to the statement
            // grid, and Processado goes to the conciliated grid. Editing is enabled only while the
            // statement grid has rows.
            var movimentos = _servicoDeMovimentoDeCartao.ObterPor(filtro);
            grdExtratoAdquirente.DataSource = movimentos.Where(m => m.StatusEnum != StatusDoMovimentoDeCartaoEnum.Processado).ToList();
            grdMovimentoConciliado.DataSource = movimentos.Where(m => m.StatusEnum == StatusDoMovimentoDeCartaoEnum.Processado).ToList();
            cmdEditarExtrato.Enabled = ViewExtratoAdquirente.RowCount > 0;
        }

        /// <summary>
        /// OfType skips nulls and any row object that is not a MovimentoDeCartao, so non-data rows
        /// drop out of the selection.
        /// </summary>
        private static List<MovimentoDeCartao> ObterMovimentosSelecionados(DevExpress.XtraGrid.Views.Grid.GridView view) =>
            view.GetSelectedRows().Select(i => view.GetRow(i)).OfType<MovimentoDeCartao>().ToList();

        /// <summary>
        /// The receivables of the acquirer's statement lines selected; the lines the service
        /// recognizes move to the conciliated movements when listed again.
        /// </summary>
        private void GerarContasAReceber()
        {
            // These checks run before the try, so a refused selection throws to the caller without
            // showing the progress label. The finally hides the label and lists again even when
            // the service fails; the success message shows only when the service succeeds.
            _permissao.TemPermisssao(Seguranca.ConciliacaoDeVendas, TipoDePermissaoEnum.Completa);
            var movimentos = ObterMovimentosSelecionados(ViewExtratoAdquirente);
            if (!movimentos.Any()) throw new Exception("Selecione os extratos da adquirente para gerar as contas a receber!");
            try
            {
                lblMsgProcessamento.Visible = true;
                _servicoDeMovimentoDeCartao.ProcessarGeracaoDeContasReceberDeVenda(movimentos, AtualizarProgresso);
            }
            finally
            {
                lblMsgProcessamento.Visible = false;
                AplicarFiltroDeMovimentoDeCartao();
            }
            ShowSucessfullMessage();
        }

        /// <summary>
        /// Undoes the conciliation of the conciliated movements selected, which go back to the
        /// acquirer's statement when listed again; called outside the service, the processed mark
        /// is cleared, so the service's automatic conciliation takes them again.
        /// </summary>
        private void DesfazerConciliacao()
        {
            // The conciliation is undone before the processed mark is updated. Nothing here
            // catches, so if the second call throws, the first has already run and the grids are
            // not listed again.
            _permissao.TemPermisssao(Seguranca.ConciliacaoDeVendas, TipoDePermissaoEnum.Completa);
            var movimentos = ObterMovimentosSelecionados(ViewMovimentoConciliado);
            if (!movimentos.Any()) throw new Exception("Selecione os movimentos conciliados para desfazer a conciliação!");
            _servicoDeMovimentoDeCartao.DesfazerConciliacaoDeVenda(movimentos);
            _servicoDeMovimentoDeCartao.AtualizarMovimentoProcessadoPeloServico(movimentos);
            AplicarFiltroDeMovimentoDeCartao();
            ShowSucessfullMessage();
        }
    }
}
