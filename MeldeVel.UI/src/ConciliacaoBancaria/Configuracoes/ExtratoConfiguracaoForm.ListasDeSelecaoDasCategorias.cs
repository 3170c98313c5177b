/*
 * Sets up pick lists on the columns of the viewDeContas grid and handles what the user picks from
 * them. CriarListaDeSelecaoESetaLaranjaParaCategoriaConta gives each column a shared list, a query
 * parameter, an optional before-hook and an after-hook. Some columns also get a ComoSetaLaranja
 * link. The bank-account before-hook limits the list to the current configuration's bank, or stops
 * if there is none. The viewDeContas after-hooks write the chosen code into the focused row,
 * appending a new row when none is focused, then refresh the grid, focus that row and call
 * AtualizarModoParaUpdate; the viewDeCategorias after-hooks only update an existing focused row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using Nampula.UI;

namespace MeldeVel.UI.ConciliacaoBancaria.Configuracoes;

public partial class ExtratoConfiguracaoForm
{
    /// <summary>
    /// The Agencia and ContaBancaria columns get the same list, parameter and both hooks, so a pick
    /// from either column runs identical code and fills the same row.
    /// </summary>
    private void CriarListaDeSelecaoESetaLaranjaParaCategoriaConta()
    {
        // One parameter instance is reused by both bank-account columns.
        var parametroAgencia = new ListaDeSelecaoParametroContaBancariaDaEmpresa("NumeroDaConta");
        var coluna = viewDeContas.Columns["Agencia"];
        coluna.CriarListaDeSelecaoPara(viewDeContas, this, _listaDeSelecaContaBancariaDaEmpresa, parametroAgencia,
            AntesDeSelecionarContaBancaria, AposSelecionarContaBancariaDaEmpresa);
        // Here the linked object comes from the _houseBankAccounts field cast to BoLinkedObject,
        // while the other columns pass a named BoLinkedObject member.
        coluna.ComoSetaLaranja((BoLinkedObject)_houseBankAccounts);

        var colunaContaBancaria = viewDeContas.Columns["ContaBancaria"];
        colunaContaBancaria.CriarListaDeSelecaoPara(viewDeContas, this, _listaDeSelecaContaBancariaDaEmpresa, parametroAgencia,
            AntesDeSelecionarContaBancaria, AposSelecionarContaBancariaDaEmpresa);
        colunaContaBancaria.ComoSetaLaranja((BoLinkedObject)_houseBankAccounts);

        // This parameter is shared by the ContaContabil and ContaTransitoria columns, which also
        // share _listaDeSelecaoSboContaContabil.
        var parametroSboCodigo = new ListaDeSelecaoParametroSboContaContabil("Codigo");
        var colunaContaContabil = viewDeContas.Columns["ContaContabil"];
        // A null before-hook means the account list opens with no filter and no precondition.
        colunaContaContabil.CriarListaDeSelecaoPara(viewDeContas, this, _listaDeSelecaoSboContaContabil, parametroSboCodigo,
            null, AposSelecionarContaContabilParaContaCategoria);
        colunaContaContabil.ComoSetaLaranja(BoLinkedObject.lf_GLAccounts);

        var parametroSboProjetoPrjCode = new ListaDeSelecaoParametroSboProjeto("PrjCode");
        var colunaProjeto = viewDeContas.Columns["Projeto"];
        colunaProjeto.CriarListaDeSelecaoPara(viewDeContas, this, _listaDeSelecaSboProjeto, parametroSboProjetoPrjCode,
            null, AposSelecionarProjetoParaContaCategoria);
        colunaProjeto.ComoSetaLaranja(BoLinkedObject.lf_ProjectCodes);

        // All five dimension columns share this parameter and _listaDeSelecaSboCentroDeCusto; only
        // the after-hook differs, and it decides which DimensaoN property gets the code. None of
        // the dimension columns gets a ComoSetaLaranja call.
        var parametroSboCentroDeCustoCodigo = new ListaDeSelecaoParametroSboCentroDeCusto("Codigo");
        var colunaDimensao1 = viewDeContas.Columns["Dimensao1"];
        colunaDimensao1.CriarListaDeSelecaoPara(viewDeContas, this, _listaDeSelecaSboCentroDeCusto,
            parametroSboCentroDeCustoCodigo,
            AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoContaBancariaDimensao1);

        var colunaDimensao2 = viewDeContas.Columns["Dimensao2"];
        colunaDimensao2.CriarListaDeSelecaoPara(viewDeContas, this, _listaDeSelecaSboCentroDeCusto,
            parametroSboCentroDeCustoCodigo,
            AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoContaBancariaDimensao2);

        var colunaDimensao3 = viewDeContas.Columns["Dimensao3"];
        colunaDimensao3.CriarListaDeSelecaoPara(viewDeContas, this, _listaDeSelecaSboCentroDeCusto,
            parametroSboCentroDeCustoCodigo,
            AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoContaBancariaDimensao3);

        var colunaDimensao4 = viewDeContas.Columns["Dimensao4"];
        colunaDimensao4.CriarListaDeSelecaoPara(viewDeContas, this, _listaDeSelecaSboCentroDeCusto,
            parametroSboCentroDeCustoCodigo,
            AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoContaBancariaDimensao4);

        var colunaDimensao5 = viewDeContas.Columns["Dimensao5"];
        colunaDimensao5.CriarListaDeSelecaoPara(viewDeContas, this, _listaDeSelecaSboCentroDeCusto,
            parametroSboCentroDeCustoCodigo,
            AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoContaBancariaDimensao5);

        // Same list and parameter as ContaContabil, so only
        // AposSelecionarContaTransitoriaDaContaDaCategoria decides that the code lands in
        // ContaTransitoria instead.
        var colunaContaTransitoria = viewDeContas.Columns["ContaTransitoria"];
        colunaContaTransitoria.CriarListaDeSelecaoPara(viewDeContas, this, _listaDeSelecaoSboContaContabil, parametroSboCodigo,
            null, AposSelecionarContaTransitoriaDaContaDaCategoria);
        colunaContaTransitoria.ComoSetaLaranja(BoLinkedObject.lf_GLAccounts);
    }

    /// <summary>
    /// The precondition is a current configuration with a bank code. The ?. operator sends a null
    /// configuration and a null BancoCodigo down the same branch.
    /// </summary>
    private void AntesDeSelecionarContaBancaria(object arg1, ListaDeSelecaoEventArg<ContaBancariaDaEmpresa> contaBancariaArgs)
    {
        if (_configuracaoDeExtratoCorrente?.BancoCodigo is null)
        {
            // PararExecucao is set before the throw, so the args carry the stop flag even though
            // the exception leaves this method.
            contaBancariaArgs.PararExecucao = true;
            throw new Exception("Por favor selecione um banco");
        }

        // Replaces any existing CondicaoLista with one equality test. With BancoCodigo "001", only
        // accounts whose CodigoDoBanco equals "001" are offered.
        var listaDeCondicao = new List<CondicaoListaDeSelecao>()
        {
            new CondicaoListaDeSelecao()
            {
                Operacao = CondicaoOperacaoEnum.Igual,
                Propriedade = "CodigoDoBanco",
                ValorDaPropriedade = _configuracaoDeExtratoCorrente.BancoCodigo
            }
        };

        contaBancariaArgs.CondicaoLista = listaDeCondicao;
    }

    /// <summary>
    /// Writes the chosen GL account code into ContaTransitoria of the focused viewDeContas row. The
    /// pattern match treats a focused row of any other type the same as no row, so a new row is
    /// created; the sibling handlers use a direct cast instead.
    /// </summary>
    private void AposSelecionarContaTransitoriaDaContaDaCategoria(object arg1,
        ListaDeSelecaoEventArg<ContaContabilDoSap> sboContaContabilArg)
    {
        try
        {
            // A null selection leaves the grid and the mode unchanged.
            if (sboContaContabilArg.ObjetoSelecionado is null) return;

            // The handle is saved before RefreshData so focus can be put back on the edited row
            // afterwards.
            var linha = viewDeContas.FocusedRowHandle;

            if(viewDeContas.GetFocusedRow() is not ExtratoConfiguracaoCategoriaConta categoriaConta)
            {
                categoriaConta = new ExtratoConfiguracaoCategoriaConta();
                // DataSource must be a BindingList<ExtratoConfiguracaoCategoriaConta>; any other
                // source makes this cast throw, and the catch shows the error. Adding to the
                // BindingList makes the grid see the new row.
                var listaDeCategorias = (BindingList<ExtratoConfiguracaoCategoriaConta>)viewDeContas.DataSource;
                listaDeCategorias.Add(categoriaConta);
                // The new row is the last list entry: with 3 existing rows, Count becomes 4 and
                // index 3 is focused.
                linha = listaDeCategorias.Count - 1;
            }

            categoriaConta.ContaTransitoria = sboContaContabilArg.ObjetoSelecionado.Codigo;
            // RefreshData reloads the rows from the list, and RefreshEditor(true) pushes the new
            // value into the open cell editor so it does not show the old value.
            viewDeContas.RefreshData();
            viewDeContas.RefreshEditor(true);
            viewDeContas.FocusedRowHandle = linha;
            // Every viewDeContas after-hook here ends with this call after changing a row.
            AtualizarModoParaUpdate();
        }
        catch (Exception e)
        {
            // Any failure, including the casts above, is shown to the user and not rethrown out of
            // the selection callback.
            ShowMessageError(e);
        }
    }

    /// <summary>
    /// Writes the chosen GL account code into ContaContabil, following the same append, refresh and
    /// refocus steps as the transitory-account handler.
    /// </summary>
    private void AposSelecionarContaContabilParaContaCategoria(object arg1,
        ListaDeSelecaoEventArg<ContaContabilDoSap> sboContaContabilArg)
    {
        try
        {
            if (sboContaContabilArg.ObjetoSelecionado is null) return;

            var linha = viewDeContas.FocusedRowHandle;

            // A null focused row casts to null and leads to a new row. A focused row of another
            // type throws InvalidCastException, which the catch shows.
            var categoriaConta = (ExtratoConfiguracaoCategoriaConta)viewDeContas.GetFocusedRow();

            if (categoriaConta is null)
            {
                categoriaConta = new ExtratoConfiguracaoCategoriaConta();
                var listaDeExtratoConfiguracaoCategoriaConta = (BindingList<ExtratoConfiguracaoCategoriaConta>)viewDeContas.DataSource;
                listaDeExtratoConfiguracaoCategoriaConta.Add(categoriaConta);
                linha = listaDeExtratoConfiguracaoCategoriaConta.Count - 1;
            }

            categoriaConta.ContaContabil = sboContaContabilArg.ObjetoSelecionado.Codigo;
            viewDeContas.RefreshData();
            viewDeContas.RefreshEditor(true);
            viewDeContas.FocusedRowHandle = linha;
            AtualizarModoParaUpdate();
        }
        catch (Exception e)
        {
            ShowMessageError(e);
        }
    }

    /// <summary>
    /// Handler for the viewDeCategorias grid. It never adds a row: with no focused
    /// ExtratoConfiguracaoCategoria it returns without a change. It only refreshes the data, with
    /// no refocus or mode change.
    /// </summary>
    private void AposSelecionarProjetoParaCategoria(object arg1,
        ListaDeSelecaoEventArg<SboProjeto> projetoArg)
    {
        try
        {
            if (projetoArg.ObjetoSelecionado is null) return;

            if (viewDeCategorias.GetFocusedRow() is not ExtratoConfiguracaoCategoria extratoConfiguracaoCategoria)
                return;

            extratoConfiguracaoCategoria.Projeto = projetoArg.ObjetoSelecionado.PrjCode;
            viewDeCategorias.RefreshData();
        }
        catch (Exception e)
        {
            ShowMessageError(e);
        }
    }

    /// <summary>
    /// Puts the project's PrjCode, not a Codigo, into the Projeto property of the focused or newly
    /// appended viewDeContas row.
    /// </summary>
    private void AposSelecionarProjetoParaContaCategoria(object arg1,
        ListaDeSelecaoEventArg<SboProjeto> projetoArg)
    {
        try
        {
            if (projetoArg.ObjetoSelecionado is null) return;

            var linha = viewDeContas.FocusedRowHandle;

            var categoriaConta = (ExtratoConfiguracaoCategoriaConta)viewDeContas.GetFocusedRow();

            if(categoriaConta is null)
            {
                categoriaConta = new ExtratoConfiguracaoCategoriaConta();
                var listaDeCategorias = (BindingList<ExtratoConfiguracaoCategoriaConta>)viewDeContas.DataSource;
                listaDeCategorias.Add(categoriaConta);
                linha = listaDeCategorias.Count - 1;
            }

            // The value written is PrjCode, matching the "PrjCode" parameter given to this
            // column's list.
            categoriaConta.Projeto = projetoArg.ObjetoSelecionado.PrjCode;
            viewDeContas.RefreshData();
            viewDeContas.RefreshEditor(true);
            viewDeContas.FocusedRowHandle = linha;
            AtualizarModoParaUpdate();
        }
        catch (Exception e)
        {
            ShowMessageError(e);
        }
    }

    /// <summary>
    /// The four viewDeContas dimension handlers differ only in which DimensaoN property receives
    /// the cost-center Codigo. Each one appends a row when none is focused.
    /// </summary>
    private void AposSelecionarCCustoContaBancariaDimensao5(object arg1,
        ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
    {
        try
        {
            if (centroDeCustoArg.ObjetoSelecionado is null) return;

            var linha = viewDeContas.FocusedRowHandle;

            var categoriaConta = (ExtratoConfiguracaoCategoriaConta)viewDeContas.GetFocusedRow();

            if(categoriaConta is null)
            {
                categoriaConta = new ExtratoConfiguracaoCategoriaConta();
                var listaDeCategorias = (BindingList<ExtratoConfiguracaoCategoriaConta>)viewDeContas.DataSource;
                listaDeCategorias.Add(categoriaConta);
                linha = listaDeCategorias.Count - 1;
            }

            // Only Dimensao5 changes; the other dimensions on the row keep their values.
            categoriaConta.Dimensao5 = centroDeCustoArg.ObjetoSelecionado.Codigo;
            viewDeContas.RefreshData();
            viewDeContas.RefreshEditor(true);
            viewDeContas.FocusedRowHandle = linha;
            AtualizarModoParaUpdate();
        }
        catch (Exception e)
        {
            ShowMessageError(e);
        }
    }

    /// <summary>
    /// Same steps as the Dimensao5 handler, targeting Dimensao4.
    /// </summary>
    private void AposSelecionarCCustoContaBancariaDimensao4(object arg1,
        ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
    {
        try
        {
            if (centroDeCustoArg.ObjetoSelecionado is null) return;

            var linha = viewDeContas.FocusedRowHandle;

            var categoriaConta = (ExtratoConfiguracaoCategoriaConta)viewDeContas.GetFocusedRow();

            if(categoriaConta is null)
            {
                categoriaConta = new ExtratoConfiguracaoCategoriaConta();
                var listaDeCategorias = (BindingList<ExtratoConfiguracaoCategoriaConta>)viewDeContas.DataSource;
                listaDeCategorias.Add(categoriaConta);
                linha = listaDeCategorias.Count - 1;
            }

            categoriaConta.Dimensao4 = centroDeCustoArg.ObjetoSelecionado.Codigo;
            viewDeContas.RefreshData();
            viewDeContas.RefreshEditor(true);
            viewDeContas.FocusedRowHandle = linha;
            AtualizarModoParaUpdate();
        }
        catch (Exception e)
        {
            ShowMessageError(e);
        }
    }

    /// <summary>
    /// Same steps as the Dimensao5 handler, targeting Dimensao3.
    /// </summary>
    private void AposSelecionarCCustoContaBancariaDimensao3(object arg1,
        ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
    {
        try
        {
            if (centroDeCustoArg.ObjetoSelecionado is null) return;

            var linha = viewDeContas.FocusedRowHandle;

            var categoriaConta = (ExtratoConfiguracaoCategoriaConta)viewDeContas.GetFocusedRow();

            if(categoriaConta is null)
            {
                categoriaConta = new ExtratoConfiguracaoCategoriaConta();
                var listaDeCategorias = (BindingList<ExtratoConfiguracaoCategoriaConta>)viewDeContas.DataSource;
                listaDeCategorias.Add(categoriaConta);
                linha = listaDeCategorias.Count - 1;
            }

            categoriaConta.Dimensao3 = centroDeCustoArg.ObjetoSelecionado.Codigo;
            viewDeContas.RefreshData();
            viewDeContas.RefreshEditor(true);
            viewDeContas.FocusedRowHandle = linha;
            AtualizarModoParaUpdate();
        }
        catch (Exception e)
        {
            ShowMessageError(e);
        }
    }

    /// <summary>
    /// Same steps as the Dimensao5 handler, targeting Dimensao2.
    /// </summary>
    private void AposSelecionarCCustoContaBancariaDimensao2(object arg1,
        ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
    {
        try
        {
            if (centroDeCustoArg.ObjetoSelecionado is null) return;

            var linha = viewDeContas.FocusedRowHandle;

            var categoriaConta = (ExtratoConfiguracaoCategoriaConta)viewDeContas.GetFocusedRow();

            if(categoriaConta is null)
            {
                categoriaConta = new ExtratoConfiguracaoCategoriaConta();
                var listaDeCategorias = (BindingList<ExtratoConfiguracaoCategoriaConta>)viewDeContas.DataSource;
                listaDeCategorias.Add(categoriaConta);
                linha = listaDeCategorias.Count - 1;
            }

            categoriaConta.Dimensao2 = centroDeCustoArg.ObjetoSelecionado.Codigo;
            viewDeContas.RefreshData();
            viewDeContas.RefreshEditor(true);
            viewDeContas.FocusedRowHandle = linha;
            AtualizarModoParaUpdate();
        }
        catch (Exception e)
        {
            ShowMessageError(e);
        }
    }

    /// <summary>
    /// Category-grid version for Dimensao5. A null selection or no focused
    /// ExtratoConfiguracaoCategoria leaves everything unchanged.
    /// </summary>
    private void AposSelecionarCCustoCategoriaDimensao5(object arg1,
        ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
    {
        try
        {
            if (centroDeCustoArg.ObjetoSelecionado is null) return;

            if (viewDeCategorias.GetFocusedRow() is not ExtratoConfiguracaoCategoria
                extratoConfiguracaoCategoria)
                return;

            extratoConfiguracaoCategoria.Dimensao5 = centroDeCustoArg.ObjetoSelecionado.Codigo;
            // Only the data is refreshed here; unlike the viewDeContas handlers, there is no
            // editor refresh, refocus or mode change.
            viewDeCategorias.RefreshData();
        }
        catch (Exception e)
        {
            ShowMessageError(e);
        }
    }

    /// <summary>
    /// Same as the category Dimensao5 handler, but it writes the code into Dimensao4.
    /// </summary>
    private void AposSelecionarCCustoCategoriaDimensao4(object arg1,
        ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
    {
        try
        {
            if (centroDeCustoArg.ObjetoSelecionado is null) return;

            if (viewDeCategorias.GetFocusedRow() is not ExtratoConfiguracaoCategoria
                extratoConfiguracaoCategoria)
                return;

            extratoConfiguracaoCategoria.Dimensao4 = centroDeCustoArg.ObjetoSelecionado.Codigo;
            viewDeCategorias.RefreshData();
        }
        catch (Exception e)
        {
            ShowMessageError(e);
        }
    }
}
