/*
 * Runs the online (API) collection operations on the boletos selected in the grid: registering,
 * querying, changing, querying with simulated responses, batch querying by contract and date
 * range, and viewing one boleto's JSON. Every handler checks the full Seguranca.TituloRegistrar
 * permission first, and most then ask the user to confirm. Long service calls run on a
 * BackgroundWorker while FormBarraDeProgresso is shown modally; any exception is stored in a
 * captured local and rethrown on the UI thread once ShowDialog returns, so the handler's own catch
 * reports it. Per-boleto failures returned by the service are shown in FormBoletoExcecao;
 * otherwise the grid is reloaded through FiltrarBoletos. The file also builds the user's company
 * list, the combos and the send menu from email and WhatsApp templates.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.Simulacoes;
using Nampula.Framework;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios
{
    public partial class FormManutencaoBoleto : Nampula.UI.Form
    {
        /// <summary>
        /// Applies the change type stored in the clicked menu item's Tag to every selected boleto
        /// through the service, reporting progress and then either the failure list or success.
        /// </summary>
        private void AlteracaoDeCobrancaApi_CLick(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // The permission check runs before anything is read from the grid, and the wait
                // cursor is already set so the finally block restores it whatever happens.
                _permissao.TemPermisssao(Seguranca.TituloRegistrar, TipoDePermissaoEnum.Completa, true);

                var boletoDeCobrancas = ObterBoletosSelecionados();
                var item = (ToolStripMenuItem)sender;
                if (item == null)
                    return;


                // The Tag must hold an EnumTipoAlteracaoCobrancaOnline; its description is reused
                // lowercased in the prompt and as-is in the error dialog title.
                var tipoOperacao = (EnumTipoAlteracaoCobrancaOnline)item.Tag;

                // An empty selection is raised as an exception so the catch block shows it as an
                // error message instead of starting the worker.
                if (boletoDeCobrancas == null || boletoDeCobrancas.Count == 0)
                    throw new Exception("Não há cobranças selecionadas.");

                var confirmar = MessageBox($"Deseja realizar {tipoOperacao.GetDescription().ToLower()} das cobranças selecionadas?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                // Returning here still passes through finally, which resets the cursor.
                if (confirmar == DialogResult.No)
                    return;

                var worker = new BackgroundWorker();
                var formularioProgresso = new FormBarraDeProgresso(worker, 1);

                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;

                // Written on the worker thread and read only after ShowDialog returns, so the UI
                // thread sees the error once the worker is finished with it.
                Exception excessao = null;

                // Starts empty and is replaced by the list the service returns; if the service
                // throws, the exception is rethrown before this list is read.
                var boletosComExcessao = new List<BoletoExcecao>();

                worker.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        // The query service and the change type are passed along with the
                        // selection; the service reports progress through the callback below.
                        boletosComExcessao = _servicoDeBoletoDeCobranca.AlteracaoCobrancaOnline(_servicoDeRetornoDeCobranca, boletoDeCobrancas, tipoOperacao,
                            (total, progresso, mensagem) =>
                            {
                                // The service reports (total, progress, message) while
                                // StepProgress takes progress before total, so the two are swapped
                                // here.
                                worker.StepProgress(progresso, total, mensagem);
                            });
                    }
                    catch (Exception ex)
                    {
                        excessao = ex;
                    }
                };

                worker.RunWorkerAsync();
                // The modal dialog blocks the UI thread while the worker runs, which is why the
                // result and exception checks below can read the captured locals directly.
                formularioProgresso.ShowDialog(this);

                if (excessao != null)
                    throw excessao;

                // When any boleto failed, only the failure dialog is shown and the grid is not
                // reloaded; the refresh and success message happen only when the list is empty.
                if (boletosComExcessao.Any())
                {
                    var title = $"Erros ocorridos no processo de [{tipoOperacao.GetDescription()}] de cobrança online API";
                    var formBoletoExcecao = new FormBoletoExcecao(boletosComExcessao, title);
                    formBoletoExcecao.ShowDialog();
                }
                else
                {
                    FiltrarBoletos();

                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                // Restores the cursor on every exit path, including the early returns and errors.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Queries the current state of the selected boletos / PIX / links online, using the same
        /// worker and progress-dialog pattern as the change handler.
        /// </summary>
        private void menuConsultarApi_click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                _permissao.TemPermisssao(Seguranca.TituloRegistrar, TipoDePermissaoEnum.Completa, true);

                var boletoDeCobrancas = ObterBoletosSelecionados();

                if (boletoDeCobrancas == null || boletoDeCobrancas.Count == 0)
                    throw new Exception("Não há Boletos selecionados.");

                var confirmar = MessageBox("Deseja consultar os boletos / PIX / Links selecionados?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (confirmar == DialogResult.No)
                    return;

                var worker = new BackgroundWorker();
                var formularioProgresso = new FormBarraDeProgresso(worker, 1);

                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;

                Exception excessao = null;

                var boletosComExcessao = new List<BoletoExcecao>();

                worker.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        // Unlike registration, the query also receives the return-processing
                        // service, so query results are handled by that service.
                        boletosComExcessao = _servicoDeBoletoDeCobranca.ConsultarCobrancaOnline(_servicoDeRetornoDeCobranca, boletoDeCobrancas, (total, progresso, mensagem) =>
                        {
                            // Same argument swap as in the other handlers: the service's total
                            // comes first, StepProgress wants progress first.
                            worker.StepProgress(progresso, total, mensagem);
                        });
                    }
                    catch (Exception ex)
                    {
                        excessao = ex;
                    }
                };

                worker.RunWorkerAsync();
                formularioProgresso.ShowDialog(this);

                if (excessao != null)
                    throw excessao;

                // The failure dialog reuses the registration title; the grid is refreshed only
                // when no boleto failed.
                if (boletosComExcessao.Any())
                {
                    var formBoletoExcecao = new FormBoletoExcecao(boletosComExcessao, "Erros ocorridos no registro de boletos / PIX / Link online");
                    formBoletoExcecao.ShowDialog();
                }
                else
                {
                    FiltrarBoletos();
                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the JSON for exactly one selected boleto; zero or several selected boletos raise
        /// the message below.
        /// </summary>
        private void menuVisualizarJsonApi_click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.TituloRegistrar, TipoDePermissaoEnum.Completa, true);

                var boletoDeCobrancas = ObterBoletosSelecionados();

                if (boletoDeCobrancas == null || boletoDeCobrancas.Count != 1)
                    throw new Exception("Selecione uma cobrança para visualizar o JSON.");

                // The wait cursor is set only after validation, so a rejected selection never
                // shows it.
                Cursor = Cursors.WaitCursor;

                var json = _servicoDeBoletoDeCobranca.VisualizarJson(boletoDeCobrancas.First());

                // Reset before opening the viewer so the JSON form isn't shown with the wait
                // cursor; finally resets it again if VisualizarJson throws.
                Cursor = Cursors.Default;

                FormVisualizacaoDeJson.Exibir(this, json);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs the online query but feeds the service responses supplied by the user instead of
        /// calling the API, then reports failures or success like the other handlers.
        /// </summary>
        private void menuConsultarComRetornoSimuladoApi_click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.TituloRegistrar, TipoDePermissaoEnum.Completa, true);

                var boletoDeCobrancas = ObterBoletosSelecionados();

                if (boletoDeCobrancas == null || boletoDeCobrancas.Count == 0)
                    throw new Exception("Não há Boletos selecionados.");

                // A null result is taken as the user cancelling the input form, and the handler
                // stops without touching the boletos.
                var retornosSimulados = FormRetornoSimuladoDeApi.SolicitarRetornos(this, "Consulta de boletos / PIX / Links com retorno simulado");
                if (retornosSimulados == null)
                    return;

                Cursor = Cursors.WaitCursor;

                // The worker and progress dialog are run by the helper below, which rethrows any
                // worker exception into this handler's catch.
                var boletosComExcessao = ExecutarConsultaComRetornoSimulado(boletoDeCobrancas, retornosSimulados);

                if (boletosComExcessao.Any())
                {
                    var formBoletoExcecao = new FormBoletoExcecao(boletosComExcessao, "Erros ocorridos na consulta simulada de boletos / PIX / Link online");
                    formBoletoExcecao.ShowDialog();
                    // Returning after the failure dialog skips the grid refresh and the success
                    // message.
                    return;
                }

                FiltrarBoletos();
                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs the simulated query on a BackgroundWorker behind the modal progress form and
        /// returns the per-boleto failures; an exception from the service is rethrown here on the
        /// UI thread after the dialog returns.
        /// </summary>
        private List<BoletoExcecao> ExecutarConsultaComRetornoSimulado(List<BoletoDeCobranca> boletoDeCobrancas, List<string> retornosSimulados)
        {
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            var formularioProgresso = new FormBarraDeProgresso(worker, 1);
            Exception excessao = null;
            var boletosComExcessao = new List<BoletoExcecao>();

            worker.DoWork += (workSender, workEvent) =>
            {
                try
                {
                    // The simulated responses are passed through unchanged with the selection;
                    // progress arguments are reordered for StepProgress as elsewhere.
                    boletosComExcessao = _servicoDeBoletoDeCobranca.ConsultarCobrancaOnlineComRetornoSimulado(_servicoDeRetornoDeCobranca, boletoDeCobrancas, retornosSimulados,
                        (total, progresso, mensagem) => worker.StepProgress(progresso, total, mensagem));
                }
                catch (Exception ex)
                {
                    excessao = ex;
                }
            };

            worker.RunWorkerAsync();
            formularioProgresso.ShowDialog(this);

            if (excessao != null)
                throw excessao;

            return boletosComExcessao;
        }

        /// <summary>
        /// Queries online all collections of one bank contract within a date range chosen in a
        /// parameter dialog, independent of the grid selection.
        /// </summary>
        private void menuConsultarEmLoteApi_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                _permissao.TemPermisssao(Seguranca.TituloRegistrar, TipoDePermissaoEnum.Completa, true);

                // The dialog receives the contract selection list, general configuration, logged
                // company and contract service it needs to build its choices.
                var formConsultaEmLote = new FormConsultaEmLoteParametrosWebService(_listaDeSelecaoParaContratoBancario, _configuracaoGeral, _empresaLocalLogada, _servicoDeContratoBancario);

                var resultado = formConsultaEmLote.ShowDialog(this);

                // Anything other than OK (for example closing the dialog) cancels the batch query.
                if (resultado != DialogResult.OK)
                    return;

                // The dates are copied into locals before the worker starts, while the chosen
                // contract is read from the dialog inside the worker lambda.
                var dataInicial = formConsultaEmLote.dataInicial;
                var dataFinal = formConsultaEmLote.dataFinal;

                var worker = new BackgroundWorker();
                var formularioProgresso = new FormBarraDeProgresso(worker, 1);

                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;

                Exception excessao = null;

                worker.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        // The service's return value is not used here, so no failure list is
                        // shown; only an exception stops the success message.
                        _servicoDeBoletoDeCobranca.ConsultarCobrancaOnlineEmLote(_servicoDeRetornoDeCobranca, formConsultaEmLote.contratoSelecionado, dataInicial, dataFinal, (total, progresso, mensagem) =>
                        {
                            worker.StepProgress(progresso, total, mensagem);
                        });
                    }
                    catch (Exception ex)
                    {
                        excessao = ex;
                    }
                };

                worker.RunWorkerAsync();
                formularioProgresso.ShowDialog(this);

                if (excessao != null)
                    throw excessao;

                // The grid is reloaded after a successful batch so the queried results become
                // visible.
                FiltrarBoletos();
                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Registers the selected boletos / PIX / links online; the registration call receives only
        /// the selection and the progress callback.
        /// </summary>
        private void menuRegistrarApi_click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                _permissao.TemPermisssao(Seguranca.TituloRegistrar, TipoDePermissaoEnum.Completa, true);

                var boletoDeCobrancas = ObterBoletosSelecionados();

                if (boletoDeCobrancas == null || boletoDeCobrancas.Count == 0)
                    throw new Exception("Não há Boletos selecionados.");

                var confirmar = MessageBox("Deseja registrar os boletos / PIX / Links selecionados?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (confirmar == DialogResult.No)
                    return;

                var worker = new BackgroundWorker();
                var formularioProgresso = new FormBarraDeProgresso(worker, 1);

                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;

                Exception excessao = null;

                var boletosComExcessao = new List<BoletoExcecao>();

                worker.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        // Each boleto the service could not register comes back as a BoletoExcecao
                        // instead of stopping the whole batch.
                        boletosComExcessao = _servicoDeBoletoDeCobranca.RegistrarCobrancaOnline(boletoDeCobrancas, (total, progresso, mensagem) =>
                        {
                            worker.StepProgress(progresso, total, mensagem);
                        });
                    }
                    catch (Exception ex)
                    {
                        excessao = ex;
                    }
                };

                worker.RunWorkerAsync();
                formularioProgresso.ShowDialog(this);

                if (excessao != null)
                    throw excessao;

                // When any boleto failed, the failure dialog is shown and the grid keeps its
                // current contents.
                if (boletosComExcessao.Any())
                {
                    var formBoletoExcecao = new FormBoletoExcecao(boletosComExcessao, "Erros ocorridos no registro de boletos / PIX / Link online");
                    formBoletoExcecao.ShowDialog();
                }
                else
                {
                    FiltrarBoletos();
                    ShowSucessfullMessage("Operação realizada com sucesso.");
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds the company list for the user's filter: a first entry with code 0 labelled
        /// "Todas", followed by the companies found for the user.
        /// </summary>
        private void PreencherFilialUsuario()
        {
            _filiaisUsuario = new List<FilialUsuario>();
            _empresasLocalUsuario = new List<EmpresaLocal> { new EmpresaLocal { Codigo = 0, NomeDaEmpresa = "Todas" } };

            // The user's branches are looked up by user name; CriarMenuParaEnvio also reads this
            // field to choose templates, so it depends on this list being filled.
            _filiaisUsuario = _todasFilialUsuario.ObterPor(_usuarioConectado.UserName);

            var filtroEmpresaLocal = new FiltroEmpresaLocal
            {
                CodigosDeFilial = _filiaisUsuario.Select(x => x.FilialCodigo).ToList(),
                BancoDeDados = _empresaLocalLogada.BancoDeDados
            };

            // With the flag set, only companies of the user's branches in the logged database are
            // loaded; otherwise every company of the logged company's database.
            var empresasLocalUsuario = _exibirSomenteTituloFilialUsuario
                ? _servicoDeEmpresaLocal.ObterPor(filtroEmpresaLocal)
                : _servicoDeEmpresaLocal.ObterPor(_empresaLocalLogada.BancoDeDados);

            // AddRange keeps "Todas" as the first entry ahead of the loaded companies.
            _empresasLocalUsuario.AddRange(empresasLocalUsuario);
        }

        /// <summary>
        /// Fills the selection lists, combos, grid layout and the change and send menus;
        /// CriarMenuParaEnvio runs last and reads _filiaisUsuario.
        /// </summary>
        private void PrepararTela()
        {
            CriarListaDeSelecaoParaParceiroDeNegocio();
            CriarListaDeSelecaoParaContratoBancario();
            CriarListaDeSelecaoParaProjeto();
            FormatarComboStatus();
            FormatarComboSituacoes();
            FormatarComboTipoCobranca();
            FormatarGridBoletos();
            CreateChangeMenu();
            CriarMenuParaEnvio();
        }

        private void FormatarComboTipoCobranca()
        {
            // Clearing first keeps repeated calls from duplicating the entries.
            cboTipoCobranca.ValidValues.Clear();
            _tiposDeCobranca.ForEach(e =>
            {
                cboTipoCobranca.ValidValues.Add(e.ID.To<int>(), e.Description);
            });
            // The combo starts on TipoCobrancaEnum.NaoDefinido, selected by value.
            cboTipoCobranca.Select(TipoCobrancaEnum.NaoDefinido.To<int>(), BoSearchKey.psk_ByValue);
        }

        private void FormatarComboSituacoes()
        {
            cboSituacao.ValidValues.Clear();
            // A "Não Informado" entry is added ahead of the loaded situations and selected below
            // as the starting value.
            cboSituacao.ValidValues.Add(StatusDeBoletoEnum.NaoInformado.To<int>(), "Não Informado");
            _situacoesBoleto.ForEach(e =>
            {
                cboSituacao.ValidValues.Add(e.Id, e.Descricao);
            });
            cboSituacao.Select(StatusDeBoletoEnum.NaoInformado.To<int>(), BoSearchKey.psk_ByValue);
        }

        /// <summary>
        /// Builds the send context menu: a generic "Email" item (Tag 0), then each email template,
        /// then a generic "WhatsApp" item (Tag -1), then each WhatsApp template; every item shares
        /// EnvioMenu_Click and carries its key in Tag.
        /// </summary>
        private void CriarMenuParaEnvio()
        {
            _optionMenu = new ContextMenuStrip();

            var codigosDeFilial = _filiaisUsuario.Select(x => x.FilialCodigo).ToList();
            // The templates are fetched once for the user's branches and split by send type below.
            var templatesEmail = _servicoDeTemplateEmail.ObterTodosVinculoEmpresa(codigosDeFilial, TemplateEmailTipoEnum.Padrao);

            var templatesDeEmail = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(0, "Email") };
            templatesDeEmail.AddRange(templatesEmail.Where(c => c.TipoDeEnvioEnum == TemplateTipoEnvioEnum.Email).Select(c => new KeyValuePair<int, string>(c.Codigo, c.Descricao)));

            foreach (var templateEmail in templatesDeEmail)
            {
                // Templates show "code - description"; for a template with code 12 and description
                // "Cobrança" the text is "12 - Cobrança", while the key 0 entry shows just
                // "Email".
                var descricao = $"{(templateEmail.Key != 0 ? $"{templateEmail.Key} - ": "")}{templateEmail.Value}";
                var menu = _optionMenu.Items.Add(descricao);
                menu.Click += EnvioMenu_Click;
                // EnvioMenu_Click reads this Tag, so the values 0 and -1 mark the generic email
                // and WhatsApp items.
                menu.Tag = templateEmail.Key;
            }

            var templatesPdf = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(-1, "WhatsApp") };
            templatesPdf.AddRange(templatesEmail.Where(c => c.TipoDeEnvioEnum == TemplateTipoEnvioEnum.WhatAssap).Select(c => new KeyValuePair<int, string>(c.Codigo, c.Descricao)));

            foreach (var templatePdf in templatesPdf)
            {
                // Here -1 is the value without a prefix, so the plain "WhatsApp" item shows no
                // number while WhatsApp templates show their code.
                var descricao = $"{(templatePdf.Key != -1 ? $"{templatePdf.Key} - " : "")}{templatePdf.Value}";
                var menu = _optionMenu.Items.Add(descricao);
                menu.Click += EnvioMenu_Click;
                menu.Tag = templatePdf.Key;
            }
        }
    }
}
