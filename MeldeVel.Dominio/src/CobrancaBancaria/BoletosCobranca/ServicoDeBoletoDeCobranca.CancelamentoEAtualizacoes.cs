/*
 * Emails billing slips (boletos), lists the slips a service process should handle, cancels slips
 * and changes their contract, modality, status or situation. Most update methods follow one order:
 * reload the slips by code through ObterPor, change fields on the reloaded instances, then open
 * one transaction that writes history with GerarHistoricoBoleto and saves with
 * _todosOsBoletosDeCobranca.Atualizar. CancelarBoletos first runs
 * AlterarStatusBoletoParaAguardandoCancelamentoCasoNecessario, which can move some slips to
 * AguardandoCancelamento and shrink the list that is then validated and cancelled. The bulk email
 * path groups documents by company and shares the _progressoContador field for progress reports,
 * resetting it to zero when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Dominio.Comum;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    public partial class ServicoDeBoletoDeCobranca : IServicoDeBoletoDeCobranca
    {
        /// <summary>
        /// Builds a sample slip for the company, binds it to the company's first bank contract,
        /// renders it and emails it. It throws when the company is not registered or has no
        /// contract.
        /// </summary>
        public void EnviarBoletoTestePorEmail(EmpresaLocal empresaLocal)
        {
            var empresa = _servicoDeEmpresaLocal.ObterPor(empresaLocal.Codigo);

            if (empresa == null)
                throw new Exception($"Empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}] ainda não cadastrada!");

            // The first contract listed for the company is reloaded by code with the true flag.
            // With no contract, code 0 is passed on, and the check below throws only if that
            // lookup returns null.
            var contratoBancario = _servicoDeContratoBancario.ObterTodosPor(empresaLocal).FirstOrDefault();
            contratoBancario = _servicoDeContratoBancario.ObterPor(contratoBancario?.Codigo ?? 0.To<int>(), true);

            if (contratoBancario == null)
                throw new Exception("Nenhum contrato configurado para a empresa selecionada!");

            var contratoBancarioLicenca = contratoBancario.Licencas.FirstOrDefault();

            var boletoCobrancaTeste = ObterBoletoParaTeste(empresaLocal);
            boletoCobrancaTeste.ContratoId = contratoBancario.Codigo;
            boletoCobrancaTeste.EmpresaId = empresaLocal.Codigo;
            // Takes the modality from the contract's first license. A contract with no licenses
            // falls back to Normal.
            boletoCobrancaTeste.ModalidadeId = contratoBancarioLicenca?.ModalidadeId ?? ModalidadeDeBoletoEnum.Normal.To<int>();
            boletoCobrancaTeste.NossoNumero = "";

            // This empty list goes to ObterBoletosParaImpressao and is then passed to EnviarEmail
            // along with the rendered slips.
            var relatoriosDosModelosDasFatura = new List<RelatorioModeloFatura>();

            var listaParecerBoletoGerado = ObterBoletosParaImpressao(new List<BoletoDeCobranca>
            {
                boletoCobrancaTeste
            }, relatoriosDosModelosDasFatura, true);


            _servicoDeEnvioDeEmail.EnviarEmail(empresaLocal, listaParecerBoletoGerado.ToList(), relatoriosDosModelosDasFatura);
        }

        /// <summary>
        /// Returns the per-slip failures gathered across all company groups. The parametroCobranca
        /// argument reaches only the DANFE/XML send. The per-slip send uses the parameters looked
        /// up for each company.
        /// </summary>
        public List<BoletoExcecao> EnviarBoletoPorEmail(EmpresaLocal empresaLocal, List<DocumentoOuParcela> documentoOuParcelas, ParametroCobranca parametroCobranca = null, Action<object, EnviarEmailArgs> eventoEmails = null, bool exibirParcela = false, Action<int, string> progressoArgs = null, TemplateEmail templateEmail = null)
        {
            progressoArgs?.Invoke(_progressoContador, "[TortaRia] Preparando para enviar boletos, aguarde...");

            var boletosCobranca = ObterBoletosDosDocumentosOuParcelas(documentoOuParcelas, false);

            var empresasLocais = _servicoDeEmpresaLocal.ObterPor(empresaLocal.BancoDeDados);
            var documentoSemBoletos = new List<DocumentoOuParcela>();
            // Passes the distinct company ids of the documents with the connected user name and
            // machine name. Each loop below then takes the first parameter matching its company,
            // and a company with none gets null.
            var parametrosCobrancas = _todosOsParametrosDeCobranca.ObterPreferindoComputador(documentoOuParcelas.GroupBy(c => c.EmpresaId).Select(x => x.Key).ToList(), _usuarioConectado.UserName, _informacoesAmbiente.NomeMaquina);

            // First pass: this runs before the event below so the invalid-email check also covers
            // documents without slips. Those documents are collected only for companies whose
            // parameters ask to print the DANFE with the slip.
            foreach (var documentosOuParcelas in documentoOuParcelas.GroupBy(c => c.EmpresaId))
            {
                var parametroCobrancaEmpresa = parametrosCobrancas.FirstOrDefault(x => x.EmpresaId == documentosOuParcelas.Key);
                if (parametroCobrancaEmpresa?.ImprimirDanfeJuntoComBoleto == true)
                    documentoSemBoletos.AddRange(ObterDocumentosSemBoletos(documentosOuParcelas.ToList(), boletosCobranca));
            }

            var parceirosEmail = _servicoDeEnvioDeEmail.ObterListaDeParceirosComEmailsInvalidos(boletosCobranca, documentoSemBoletos, templateEmail);
            var eventoArgs = new EnviarEmailArgs { ParceirosEmail = parceirosEmail };

            // The caller's handler sees the partners with invalid emails and can set Cancelar.
            // Setting it throws before any email is sent for any company.
            eventoEmails?.Invoke(this, eventoArgs);

            if (eventoArgs.Cancelar)
                throw new Exception("Envio de email cancelado pelo usuário!");

            var boletoExcecaos = new List<BoletoExcecao>();

            foreach (var documentosOuParcelas in documentoOuParcelas.GroupBy(c => c.EmpresaId))
            {
                // The lookup can return null when the company is not in the database list. The
                // DANFE send then falls back to the empresaLocal argument.
                var empresaLocalAtual = empresasLocais.FirstOrDefault(c => c.Codigo == documentosOuParcelas.Key);

                var parametroCobrancaEmpresa = parametrosCobrancas.FirstOrDefault(x => x.EmpresaId == documentosOuParcelas.Key);
                if (parametroCobrancaEmpresa?.ImprimirDanfeJuntoComBoleto == true)
                {
                    var documentosEmail = documentoSemBoletos?.Where(x => x.EmpresaId == documentosOuParcelas.Key).ToList();
                    try
                    {
                        _servicoDeEnvioDeEmail.EnviarEmailsDanfeXml(empresaLocalAtual ?? empresaLocal, documentosEmail, ChamadoPeloServico, parametroCobranca);
                    }
                    catch (Exception exception)
                    {
                        // Outside service mode the error propagates and stops the whole run. In
                        // service mode it is logged, and the slips of this company are still
                        // emailed.
                        if (!ChamadoPeloServico) throw;
                        LogDeErroServico?.Invoke("Erro: " + exception.Message, exception);
                    }
                }

                // Each company group appends its failures to boletoExcecaos, so the returned list
                // holds the failures of every company group processed. It
                // also passes empresaLocal, not empresaLocalAtual, to the per-boleto send.
                boletoExcecaos.AddRange(EnviarBoletoPorEmail(boletosCobranca.Where(c => c.EmpresaId == documentosOuParcelas.Key).ToList(), empresaLocal, parametroCobrancaEmpresa, eventoEmails, ChamadoPeloServico, progressoArgs, templateEmail));
            }

            // The post-increment reports the current value before raising it. The reset to zero
            // that follows means the next call starts counting from 0 again.
            progressoArgs?.Invoke(_progressoContador++, "[TortaRia] Finalizando Processo...");
            _progressoContador = 0;

            return boletoExcecaos;
        }

        /// <summary>
        /// Lists the company's slips in every status except Cancelado, filtered for the given
        /// service process.
        /// </summary>
        public List<BoletoDeCobranca> ObterBoletosParaProcesso(EmpresaLocal empresaLocal, ProcessoDoServicoEnum processoDoServicoEnum, int limiteRegistro = 0)
        {
            // The allowed status ids come from the full status set minus Cancelado, so a new
            // status value is included automatically.
            var statusIdsPermitidos = ObterTodosOsStatusDeBoletoDeCobranca().Where(x => x != StatusDeBoletoEnum.Cancelado).Select(x => x.To<int>()).ToList();

            var filtroBoleto = new Filtros.FiltroBoletoCobranca
            {
                EmpresaIds = new List<int> { empresaLocal.Codigo },
                StatusIds = statusIdsPermitidos,
                Processo = processoDoServicoEnum,
                LimitarLinha = limiteRegistro,
                NaoImprimirBoletoRenegociacao = processoDoServicoEnum == ProcessoDoServicoEnum.ImprimirBoleto && empresaLocal.NaoImprimirBoletosRenegociacao,
                EmissaoInicio = Math.Abs(empresaLocal.DiaBuscaDocumento) > 0 ? DateTime.Today.AddDays(-empresaLocal.DiaBuscaDocumento) : DateTime.Today
            };

            var listaBoletoCobranca = ObterPor(filtroBoleto);

            return listaBoletoCobranca;
        }

        public void CancelarBoletos(List<BoletoDeCobranca> boletosDeCobranca, string motivoCancelamento)
        {
            var listaBoletosOriginal = ObterPor(boletosDeCobranca.Select(x => x.Codigo).ToList());

            // This runs before the cancellation transaction is opened, in its own transaction
            // scope. Status changes it makes are not undone by a failed validation below.
            var listaBoletos = AlterarStatusBoletoParaAguardandoCancelamentoCasoNecessario(listaBoletosOriginal, motivoCancelamento);

            using (var transacao = _controleDeTransacao.Crie())
            {
                // Every slip is validated before any is cancelled. One invalid slip throws, so the
                // transaction is not completed.
                listaBoletos.ForEach(boleto => ValidaSePodeCancelarBoleto(boleto));
                ExcutarCancelamento(listaBoletos, motivoCancelamento);
                transacao.Complete();
            }
        }

        /// <summary>
        /// Returns an unchanged copy of the input when the setting is off or no slip is in the
        /// listed statuses. Otherwise Confirmado, AguardandoCancelamento and Liquidado slips move
        /// to AguardandoCancelamento, and only Gerado or RegistradoMasNaoImpresso slips are
        /// returned. Example: A Confirmado and B Gerado gives A moving to AguardandoCancelamento
        /// and [B] returned. In that branch, slips in any other status are dropped from the result.
        /// </summary>
        private List<BoletoDeCobranca> AlterarStatusBoletoParaAguardandoCancelamentoCasoNecessario (List<BoletoDeCobranca> boletosDeCobranca, string motivoCancelamento)
        {
            var listaBoletos = new List<BoletoDeCobranca>();
            listaBoletos.AddRange(boletosDeCobranca);

            // A null configuration counts as the setting being off.
            var permitirAguardarCancelamento = _configuracaoGeral?.PermitirAlterarBoletoParaAguardandoCancelamento == true;
            if (!permitirAguardarCancelamento) return listaBoletos;

            var statusPermitirAguardarCancelamento = new List<StatusDeBoletoEnum>
            {
                StatusDeBoletoEnum.Confirmado,
                StatusDeBoletoEnum.AguardandoCancelamento,
                StatusDeBoletoEnum.Liquidado,
                StatusDeBoletoEnum.Confirmado,
            };

            var existeBoletoComStatusParaCancelamento = boletosDeCobranca.Exists(b => statusPermitirAguardarCancelamento.Contains(b.StatusEnum));
            if (!existeBoletoComStatusParaCancelamento) return listaBoletos;

            using (var transacao = _controleDeTransacao.Crie())
            {
                var boletosComMensagemImportante = boletosDeCobranca
                    .Where(c => statusPermitirAguardarCancelamento.Contains(c.StatusEnum) && c.StatusEnum != StatusDeBoletoEnum.Cancelado)
                    .ToList();

                // The reason must be set first, because AtualizarStatusBoleto reloads the slips
                // and copies MotivoAlteracao from these instances by code.
                boletosComMensagemImportante.ForEach(m => m.MotivoAlteracao = motivoCancelamento);
                AtualizarStatusBoleto(boletosComMensagemImportante, StatusDeBoletoEnum.AguardandoCancelamento, true, "Atualização do Status da Cobrança para Aguardando Cancelamento");

                var statusCancelar = new List<StatusDeBoletoEnum>
                {
                    StatusDeBoletoEnum.Gerado,
                    StatusDeBoletoEnum.RegistradoMasNaoImpresso,
                };

                var boletosParaCancelar = boletosDeCobranca
                    .Where(c => statusCancelar.Contains(c.StatusEnum) && c.StatusEnum != StatusDeBoletoEnum.Cancelado)
                    .ToList();

                boletosParaCancelar.ForEach(m => m.MotivoAlteracao = motivoCancelamento);


                // The returned list is replaced, not filtered. Slips just moved to
                // AguardandoCancelamento are therefore not cancelled by the caller.
                listaBoletos.Clear();
                listaBoletos.AddRange(boletosParaCancelar);

                transacao.Complete();
            }

            return listaBoletos;
        }

        /// <summary>
        /// Checks in this order: every current contract uses the target's bank, every slip is
        /// Gerado, and the convênio rule holds. Only then does it reassign the contract and save
        /// with history.
        /// </summary>
        public void AtualizarContratoBancarioBoleto(List<BoletoDeCobranca> boletosDeCobranca, int contratoId)
        {
            var listaBoletos = ObterPor(boletosDeCobranca.Select(x => x.Codigo).ToList());

            // Distinct contract ids of the reloaded slips, so each contract is fetched once.
            var contratoIdsDoBoleto = listaBoletos.GroupBy(c => c.ContratoId).Select(d => d.Key).ToList();
            var contratosDosBoletos = _servicoDeContratoBancario.ObterPor(contratoIdsDoBoleto, false);

            var contratoBancario = _servicoDeContratoBancario.ObterPor(contratoId, true);
            if (contratosDosBoletos.Any(c => c.BancoId != contratoBancario.BancoId))
                throw new Exception("Alteração permitida somente para contrato do mesmo banco");

            // True only when no slip has a status other than Gerado. An empty list passes.
            var statusBoletoValido = listaBoletos.Count(x => x.StatusEnum != StatusDeBoletoEnum.Gerado) <= 0;

            if (!statusBoletoValido)
                throw new Exception("Alteração permitida somente para boleto com [Status] de Gerado.");

            if (!ValidarConvenioPermitidoParaAtualizacaoDoContratoDoBoleto(contratoBancario, contratosDosBoletos))
                throw new Exception("A alteração permitida somente entre contratos com o mesmo convênio.");

            listaBoletos.ForEach(b =>
            {
                b.ContratoId = contratoId;
            });

            using (var transacao = _controleDeTransacao.Crie())
            {
                GerarHistoricoBoleto(listaBoletos, false, "Atualização do Contrato da Cobrança");

                _todosOsBoletosDeCobranca.Atualizar(listaBoletos);

                transacao.Complete();
            }
        }

        /// <summary>
        /// The rule applies only when the target's bank number renders as "001". There, every
        /// current contract must share the target's Convenio, and any other bank passes.
        /// </summary>
        bool ValidarConvenioPermitidoParaAtualizacaoDoContratoDoBoleto(ContratoBancario contrato, List<ContratoBancario> contratosBoletos)
        {
            if (contrato.BancoNumero.ToString() != "001") return true;

            var permitir = contratosBoletos.All(x => x.Convenio == contrato.Convenio);
            return permitir;
        }

        /// <summary>
        /// Rejects RedescontoEletronico as the new modality, and rejects slips whose current
        /// modality is in the blocked list. A throw inside the loop happens before the transaction
        /// opens, so nothing is saved.
        /// </summary>
        public void AtualizarModalidadeBoleto(List<BoletoDeCobranca> boletosDeCobranca, ModalidadeDeBoletoEnum modalidade)
        {
            var modalidadesInvalidasParaAlteracao = new List<ModalidadeDeBoletoEnum>
            {
                ModalidadeDeBoletoEnum.Simples001CaucionadaFormaCadastras,
                ModalidadeDeBoletoEnum.Simples002SemValorMinimo,
                ModalidadeDeBoletoEnum.Simples002ComValorMinimo,
                ModalidadeDeBoletoEnum.RedescontoEletronico

            };

            if (modalidade == ModalidadeDeBoletoEnum.RedescontoEletronico)
                throw new Exception($"Não é permitido alterar a modalidade da cobrança para [{modalidade.GetDescription()}]");

            var listaBoleto = ObterPor(boletosDeCobranca.Select(x => x.Codigo).ToList());

            listaBoleto.ForEach(b =>
            {
                if (modalidadesInvalidasParaAlteracao.Contains(b.ModalidadeEnum))
                    throw new Exception($"Modalidade [{b.ModalidadeEnum.GetDescription()}] não pode ser alterada");

                b.ModalidadeId = modalidade.To<int>();
            });

            using (var transacao = _controleDeTransacao.Crie())
            {
                GerarHistoricoBoleto(listaBoleto, false, "Atualização da Modalidade da cobrança");

                _todosOsBoletosDeCobranca.Atualizar(listaBoleto);

                transacao.Complete();
            }
        }

        /// <summary>
        /// Overwrites the status of the reloaded slips and copies the reason and payment date from
        /// the caller's instances. It also refills the caller's list with Copy2 of the updated
        /// slips.
        /// </summary>
        public void AtualizarStatusBoleto(List<BoletoDeCobranca> boletosDeCobranca, StatusDeBoletoEnum statusDeBoleto, bool gerarHistorico = true, string mensagemHistorico = "Atualização manual do Status da Cobrança")
        {
            var listaBoleto = ObterPor(boletosDeCobranca.Select(x => x.Codigo).ToList());

            listaBoleto.ForEach(b =>
            {
                b.Status = statusDeBoleto.To<int>();
                // The reason and payment date come from the caller's instances, matched by code. A
                // slip code absent from the input would get no reason and an empty date.
                b.MotivoAlteracao = boletosDeCobranca.FirstOrDefault(x => x.Codigo == b.Codigo)?.MotivoAlteracao;
                b.DataDoPagamento = boletosDeCobranca.FirstOrDefault(x => x.Codigo == b.Codigo)?.DataDoPagamento ?? default;
            });

            // Clearing must come after the loop above, because that loop reads the reason and date
            // from this same list.
            boletosDeCobranca.Clear();
            boletosDeCobranca.AddRange(listaBoleto.Copy2());

            using (var transacao = _controleDeTransacao.Crie())
            {
                if(gerarHistorico)
                    GerarHistoricoBoleto(listaBoleto, false, mensagemHistorico);

                _todosOsBoletosDeCobranca.Atualizar(listaBoleto);

                transacao.Complete();
            }
        }

        /// <summary>
        /// Sets the situation id and the manual flag, and the observations pass through
        /// SubstituaCaracteres with a newline and a space. Null observations set MotivoAlteracao to
        /// null, overwriting any earlier reason.
        /// </summary>
        public void AtualizarSituacaoBoleto(List<BoletoDeCobranca> boletosDeCobranca, BoletoDeCobrancaSituacao situacao, bool situacaoManual, string observacoes = null)
        {
            var listaBoleto = ObterPor(boletosDeCobranca.Select(x => x.Codigo).ToList());

            listaBoleto.ForEach(b =>
            {
                b.Situacao = situacao.Id;
                b.SituacaoManual = situacaoManual;
                b.MotivoAlteracao = observacoes?.SubstituaCaracteres("\n", " ");
            });

            using (var transacao = _controleDeTransacao.Crie())
            {
                GerarHistoricoBoleto(listaBoleto, false, "Atualização da Situação da Cobrança");

                _todosOsBoletosDeCobranca.Atualizar(listaBoleto);

                transacao.Complete();
            }
        }
    }
}
