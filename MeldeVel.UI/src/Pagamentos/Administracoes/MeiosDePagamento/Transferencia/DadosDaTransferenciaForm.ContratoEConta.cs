/*
 * Chooses the bank payment contract and the supplier's bank account for a transfer payment screen,
 * writes them into the shared _transferencia object and refreshes the controls that depend on
 * them. SetContratoPadrao picks a default contract. The user can also pick one through two lookup
 * editors: AntesDeSelecionarUmContrato builds their conditions and AposSelecionarUmContrato loads
 * the result. Both paths end in AtualizarParametros, which copies the contract's code and project
 * into the transfer, then rebuilds the screen, the available transactions and the purpose combo.
 * The supplier account combo is filled by DefineEscolhasDasContas, and each change of its value
 * copies the account's bank, branch, account and PIX data into the transfer. Because
 * AtualizarParametros overwrites _transferencia.Projeto, the project condition used by later
 * lookups follows the last contract applied.
 */
using DevExpress.XtraEditors.Controls;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using System;
using System.Linq;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Transferencia
{
    public partial class DadosDaTransferenciaForm : Nampula.UI.Form, IControleDeMeioDePagamento
    {
        /// <summary>
        /// Tries sources in order until one gives a contract. First comes a branch-default contract
        /// of the first selected parcel's branch. If the filter has a branch, that branch's default
        /// is tried, then its contract with the highest ContratoPadrao. Otherwise it tries the
        /// highest-ContratoPadrao active contract of the user's branches, or the service's general
        /// default. A project match may then replace the result. When no contract is found, nothing
        /// on screen changes.
        /// </summary>
        private void SetContratoPadrao()
        {
            ContratoBancarioDePagamento contrato = null;
            var parcelaSelecionada = AdministracaoPagamentoForm.ObtemParcelasSeleciondas();

            // Only the first selected parcel decides the branch; with no parcels selected the
            // lookup runs for branch code 0.
            int filialCodigo = parcelaSelecionada.FirstOrDefault()?.CodigoDaFilial ?? 0;
            var contratos = _servicoDoContrato.ObterPorFilial(filialCodigo);

            if (contratos.Any())
            {
                var contratosPadraoDaFilial = contratos.Where(x => x.ContratoPadraoDaFilial).ToList();
                contrato = contratosPadraoDaFilial.FirstOrDefault();
            }

            var filialFiltro = AdministracaoPagamentoForm.ObterFilialSelecionadaNoFiltro();
            // The user-branch and general fallbacks in the else branch run only when the filter
            // branch is not positive, so with a filter branch set, a branch with no contracts
            // leaves the result null.
            if (filialFiltro > 0 && contrato == null)
            {
                contratos = _servicoDoContrato.ObterPorFilial(filialFiltro);

                var contratosPadraoDaFilial = contratos.Where(x => x.ContratoPadraoDaFilial).ToList();
                contrato = contratosPadraoDaFilial.FirstOrDefault();

                if (contrato == null)
                {
                    // LINQ ordering is stable, so among contracts with equal ContratoPadrao the
                    // one listed first by the service wins.
                    contratos = contratos.OrderByDescending(x => x.ContratoPadrao).ToList();
                    contrato = contratos.FirstOrDefault();
                }
            }
            else if (contrato == null)
            {
                if (_exibirSomenteTituloFilialUsuario)
                {
                    // The branch list of this shared filter is rebuilt from _filiaisUsuario on
                    // every use, and the status filter is set to active only on this path.
                    _filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = _filiaisUsuario.Select(x => x.FilialCodigo).ToList();
                    _filtraContratoBancarioDePagamentoPorStatus.Ativo = true;

                    var contratosPadraoDaFilial = _servicoDoContrato.ObterPor(new IFiltraContratoBancarioDePagamento[]
                    {
                        _filtraContratoBancarioDePagamentoPorFilial,
                        _filtraContratoBancarioDePagamentoPorStatus,
                    });

                    contratosPadraoDaFilial = contratosPadraoDaFilial.OrderByDescending(x => x.ContratoPadrao).ToList();

                    contrato = contratosPadraoDaFilial.FirstOrDefault();
                }
                else
                {
                    contrato = _servicoDoContrato.ObterPadrao();
                }
            }

            // Applies only when the parameter asks for project filtering and the transfer already
            // has a project. It searches contratos, which holds the parcel branch's list, or the
            // filter branch's list when that was queried, but never the user-branch result. A
            // match can also supply a contract when the earlier steps found none; without a match
            // the earlier choice stays.
            if (_parametro != null && _parametro.FiltrarContratosPorProjetoProvisaoPagamento
                && !string.IsNullOrEmpty(_transferencia.Projeto))
            {
                var contratoSelecionadoProvisaoPagamento = contratos.FirstOrDefault(c => c.Projeto == _transferencia.Projeto);

                if (contratoSelecionadoProvisaoPagamento != null)
                {
                    contrato = contratoSelecionadoProvisaoPagamento;
                }
            }

            if (contrato == null)
                return;

            // The contract is reloaded by code before it is shown and stored, so
            // DescricaoComContaEBanco and _contratoSelecionado come from this reloaded copy.
            contrato = _servicoDoContrato.ObterPorCodigo(contrato.Codigo, true);

            codigoDoContratoEdit.EditValue = contrato.Codigo;
            nomeDoContratoEdit.EditValue = contrato.DescricaoComContaEBanco;

            _contratoSelecionado = contrato;

            AtualizarParametros();
        }

        /// <summary>
        /// Both editors share one selection list and the same before and after handlers and differ
        /// only in the column they search, so picking in either gives the same result.
        /// _contratoSelecionado starts as an empty contract rather than null.
        /// </summary>
        private void PrepararListaDeSelecaoDeContrato()
        {
            var listaDeSelecaoParametroContratoDePagamentoCodigo = new ListaDeSelecaoParametroContratoDePagamento("Codigo");
            var listaDeSelecaoParametroContratoDePagamentoNomeDoContrato = new ListaDeSelecaoParametroContratoDePagamento("Descricao");

            codigoDoContratoEdit.CriarListaDeSelecaoPara(this.AdministracaoPagamentoForm, _listaDeSelecaoParaContratoDePagamento, listaDeSelecaoParametroContratoDePagamentoCodigo, AntesDeSelecionarUmContrato, AposSelecionarUmContrato);
            nomeDoContratoEdit.CriarListaDeSelecaoPara(this.AdministracaoPagamentoForm, _listaDeSelecaoParaContratoDePagamento, listaDeSelecaoParametroContratoDePagamentoNomeDoContrato, AntesDeSelecionarUmContrato, AposSelecionarUmContrato);

            _contratoSelecionado = new ContratoBancarioDePagamento();
        }

        /// <summary>
        /// Builds the conditions the lookup applies before listing contracts. Contracts whose
        /// Inativo is not false are always excluded. Conditions for the user's branches, the filter
        /// branch and the transfer's project are added as they apply. If building fails, the error
        /// is shown and CondicaoLista is left unassigned.
        /// </summary>
        private void AntesDeSelecionarUmContrato(object arg1, ListaDeSelecaoEventArg<ContratoBancarioDePagamento> contratoEventArg)
        {
            try
            {
                var condicaoListaDeSelecaoAtivos = new System.Collections.Generic.List<CondicaoListaDeSelecao>
                {
                    new CondicaoListaDeSelecao
                    {
                        Operacao = CondicaoOperacaoEnum.Igual,
                        Propriedade = "Inativo",
                        ValorDaPropriedade = false
                    },
                };

                if (_exibirSomenteTituloFilialUsuario)
                {
                    // This condition carries the shared filter object instead of a property
                    // comparison. Unlike SetContratoPadrao, no status filter is set here; the
                    // Inativo condition above covers active status.
                    _filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = _filiaisUsuario.Select(x => x.FilialCodigo).ToList();

                    condicaoListaDeSelecaoAtivos.Add(new CondicaoListaDeSelecao
                    {
                        Filtros = new()
                        {
                            _filtraContratoBancarioDePagamentoPorFilial
                        }
                    });
                }

                var filialFiltro = AdministracaoPagamentoForm.ObterFilialSelecionadaNoFiltro();
                if (filialFiltro > 0)
                {
                    condicaoListaDeSelecaoAtivos.Add(new CondicaoListaDeSelecao
                    {
                        Operacao = CondicaoOperacaoEnum.Igual,
                        Propriedade = "CodigoDaFilial",
                        ValorDaPropriedade = filialFiltro
                    });
                }

                if (_parametro != null)
                {
                    if (_parametro.FiltrarContratosPorProjetoProvisaoPagamento
                        && !string.IsNullOrEmpty(_transferencia.Projeto))
                    {
                        condicaoListaDeSelecaoAtivos.Add(new CondicaoListaDeSelecao
                        {
                            Operacao = CondicaoOperacaoEnum.Igual,
                            Propriedade = "Projeto",
                            ValorDaPropriedade = _transferencia.Projeto
                        });
                    }
                }

                contratoEventArg.CondicaoLista = condicaoListaDeSelecaoAtivos;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// A lookup closed without a selection changes nothing. Otherwise the editors show the
        /// picked code and plain Descricao. The stored contract is reloaded by code and given that
        /// same description, so the name editor and the stored contract agree.
        /// </summary>
        private void AposSelecionarUmContrato(object arg1, ListaDeSelecaoEventArg<ContratoBancarioDePagamento> contratoEventArg)
        {
            try
            {
                if (contratoEventArg.ObjetoSelecionado == null)
                    return;

                codigoDoContratoEdit.EditValue = contratoEventArg.ObjetoSelecionado.Codigo;
                nomeDoContratoEdit.EditValue = contratoEventArg.ObjetoSelecionado.Descricao;

                _contratoSelecionado = _servicoDoContrato.ObterPorCodigo(contratoEventArg.ObjetoSelecionado.Codigo, true);
                _contratoSelecionado.Descricao = contratoEventArg.ObjetoSelecionado.Descricao;

                // A form item already set on any parcel takes priority, and the contract's
                // ItemDeFormularioPadrao is used only when no parcel has one above zero. For
                // example, parcels with items 0 and 3 select 3 even when the contract default is
                // 5.
                var itemDeFormularioAnterior = Pagamento.Parcelas.FirstOrDefault(x => x.ItemDeFormulario > 0)?.ItemDeFormulario ?? 0;

                if (itemDeFormularioAnterior > 0)
                    itemDeFormularioCombo.Select(itemDeFormularioAnterior);
                else
                {
                    if (_contratoSelecionado?.ItemDeFormularioPadrao > 0)
                        itemDeFormularioCombo.Select(_contratoSelecionado?.ItemDeFormularioPadrao);
                }

                AtualizarParametros();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// The controls are made visible first. The contract code, project and project restriction
        /// are copied into the transfer before PreencherTela runs. Transactions and purposes are
        /// rebuilt last. An exception is shown and swallowed, and the steps after it do not run.
        /// </summary>
        private void AtualizarParametros()
        {
            try
            {
                ExibirDadosDaContaEDoFornecedor();

                var contrato = ObterContratoSelecionado();

                _transferencia.CodigoDoContrato = contrato.Codigo;
                _transferencia.Projeto = contrato.Projeto;
                _transferencia.RestrigirProjeto = contrato.RestringirProjeto;

                PreencherTela();

                var conta = ObterContaSelecionada();

                DefinirTransacoesDisponiveis(conta);
                DefineEscolhasDeFinalidades();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// With no purposes for the contract's bank, a single placeholder whose code is a one-space
        /// string is added and selected, so the combo is never empty. Otherwise each item shows
        /// code, " - ", description; code 10 with description Folha reads "10 - Folha".
        /// </summary>
        private void DefineEscolhasDeFinalidades()
        {
            var contrato = ObterContratoSelecionado();

            var finalidades = _finalidadesDeTedOuDoc.ObterPor(contrato?.CodigoDoBanco);

            finalidadeCombo.Properties.Items.Clear();
            finalidadeCombo.Text = "";

            if (!finalidades.Any())
            {
                finalidadeCombo.PreencherComboCom(new System.Collections.Generic.List<FinalidadeDocOuTed>()
                {
                    new()
                    {
                        Codigo = " ",
                        Descricao = "Não há finalidade cadastrada para o banco"
                    }
                }, c => c.Codigo, c => c.Descricao);
                finalidadeCombo.AtribuirElementoPorCodigo(" ");
            }
            else
            {
                finalidadeCombo.PreencherComboCom(finalidades, c => c.Codigo, c => c.Codigo + " - " + c.Descricao);

                // The preselected purpose comes from the bank's configuration; without one,
                // nothing is selected and the text stays empty from the clear above.
                var configuracaoDeBanco = _configuracaoesDeBancos.ObterPor(contrato?.CodigoDoBanco);

                if (configuracaoDeBanco != null)
                    finalidadeCombo.AtribuirElementoPorCodigo(configuracaoDeBanco.FinalidadeDocOuTed);
            }
        }

        /// <summary>
        /// The options are checked in a fixed order and the first checked one wins; with none
        /// checked the result is Nenhum.
        /// </summary>
        private TiposDeTransferenciaEnum ObterTipoDeTransferencia()
        {
            if (creditoEmContaOption.Checked)
                return TiposDeTransferenciaEnum.CreditoEmConta;
            else if (docOption.Checked)
                return TiposDeTransferenciaEnum.DOC;
            else if (tedCipOption.Checked)
                return TiposDeTransferenciaEnum.TED_CIP;
            else if (pixProprioBancoOption.Checked)
                return TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco;
            else if (pixOutroBancoOption.Checked)
                return TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco;
            else
                return TiposDeTransferenciaEnum.Nenhum;
        }

        /// <summary>
        /// Copies the chosen account into the transfer. With no account selected, the nullable
        /// fields become null and the numeric ones 0. DataDePagamento is also reset from the date
        /// editor, where Convert.ToDateTime turns a null value into DateTime.MinValue.
        /// </summary>
        private void ContaBancariaDoFornecedorCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                ExibirDadosDaContaEDoFornecedor();

                var conta = ObterContaSelecionada();

                _transferencia.CodigoDoBanco = conta?.CodigoDoBanco;
                _transferencia.NumeroDaConta = conta?.NumeroDaConta;
                _transferencia.NumeroDaAgencia = conta?.NumeroDaAgencia;
                _transferencia.NumeroDaConta = conta?.NumeroDaConta;
                _transferencia.CodigoDaContaDoFornecedor = conta?.Codigo ?? 0;
                _transferencia.DataDePagamento = Convert.ToDateTime(dataTransferenciaEdit.EditValue);
                _transferencia.ChavePix = conta?.ChavePix;
                _transferencia.TipoContaFornecedor = conta?.TipoConta ?? 0;
                _transferencia.TipoChavePix = conta?.TipoChavePix ?? 0;
                _transferencia.Operacao = conta?.Operacao;
                _transferencia.IBAN = conta?.IBAN;

                PreencherTela();

                // The bank found for the account supplies the SWIFT code, or an empty string
                // without one. Transactions are rebuilt from the account, but purposes are not,
                // since they depend on the contract's bank.
                var bancoParer = PreemcherNomeBancoDaContaBancaria();
                _transferencia.CodigoSwiftContaParceiro = bancoParer?.CodigoSwift ?? string.Empty;

                DefinirTransacoesDisponiveis(conta);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// Lists the partner's accounts with the highest ContaPadrao first. When the parameter
        /// allows a per-document account, the first parcel with bank, branch and account all filled
        /// picks the matching account. Otherwise, or without a match, the first item of the ordered
        /// list is selected.
        /// </summary>
        private void DefineEscolhasDasContas()
        {
            contaBancariaDoFornecedorCombo.Properties.Items.Clear();

            var contas = _todoAsContasBancariasDoParceiro.ObterPor(Pagamento.CardCode).OrderByDescending(c => c.ContaPadrao).ToList();

            contaBancariaDoFornecedorCombo.PreencherComboCom(contas, c => c.Codigo, ObterDescricaoDaConta);

            naoHaContaCadastradaStatic.Visible = !contas.Any();

            if (!contas.Any())
                return;

            if (_parametro != null && _parametro.PermitirInformarContaPagamentoDocumento)
            {
                var parcelaComConta = Pagamento.Parcelas.FirstOrDefault(x => !string.IsNullOrEmpty(x.BancoPagamento)
                    && !string.IsNullOrEmpty(x.AgenciaPagamento)
                    && !string.IsNullOrEmpty(x.ContaPagamento));

                if (parcelaComConta != null)
                {
                    // Bank codes must match exactly, while branch and account compare only the
                    // text before the first '-'. So "1234-5" matches "1234" and "1234-9". An
                    // account with a null branch or number never matches, because the parcel's
                    // values are non-empty.
                    var conta = contas.FirstOrDefault(p =>
                       p.CodigoDoBanco == (parcelaComConta.BancoPagamento ?? "") &&
                       p.NumeroDaAgencia?.Split('-')[0] == parcelaComConta.AgenciaPagamento?.Split('-')[0] &&
                       p.NumeroDaConta?.Split('-')[0] == parcelaComConta.ContaPagamento?.Split('-')[0]);

                    if (conta != null)
                    {
                        contaBancariaDoFornecedorCombo.AtribuirElementoPorCodigo(conta.Codigo);
                        return;
                    }
                }
            }

            contaBancariaDoFornecedorCombo.SelectedItem = contaBancariaDoFornecedorCombo.Properties.Items[0];
        }

        /// <summary>
        /// Called at the start of AtualizarParametros and of the account change handler, so a
        /// no-account warning shown by DefineEscolhasDasContas is hidden again after either runs.
        /// </summary>
        private void ExibirDadosDaContaEDoFornecedor()
        {
            contaBancariaDoFornecedorStatic.Visible = true;
            contaBancariaDoFornecedorCombo.Visible = true;
            dadosDoFornecedorStatic.Visible = true;
            bancoStatic.Visible = true;
            codigoDoBancoEdit.Visible = true;
            nomeDoBancoEdit.Visible = true;
            dadosDaTransferenciaStatic.Visible = true;
            contratoStatic.Visible = true;
            codigoDoContratoEdit.Visible = true;
            nomeDoContratoEdit.Visible = true;
            codigoDoBancoEdit.Visible = true;
            nomeDoBancoEdit.Visible = true;
            finalidadeStatic.Visible = true;
            finalidadeCombo.Visible = true;
            dataTransferenciaStatic.Visible = true;
            dataTransferenciaEdit.Visible = true;
            valorTransferenciaStatic.Visible = true;
            valorTransferenciaEdit.Visible = true;
            valorDescontoEdit.Visible = true;
            descontoTransferenciaStatic.Visible = true;

            naoHaContaCadastradaStatic.Visible = false;
        }

        /// <summary>
        /// Gives the bank name, then the account name: bank Alfa and account Principal give "Alfa
        /// Principal", and an unknown bank code gives "Banco não encontrado Principal".
        /// </summary>
        private string ObterDescricaoDaConta(ContaBancariaDoParceiro contaBancariaDoParceiro)
        {
            var banco = _todosOsBancos.ObterPor(contaBancariaDoParceiro.CodigoDoBanco)
                ?? new Banco() { Nome = $"Banco não encontrado" };

            return $"{banco.Nome} {contaBancariaDoParceiro.NomeDaConta}";
        }

        public void FocarNoPrimeiroControle()
        {
            dataTransferenciaEdit.Focus();
        }
    }
}
