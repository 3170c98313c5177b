/*
 * Sends payment receipts by email for paid boletos and for client transfers, and hands receipt
 * issuing, printing, generation and field lookup straight to the receipt repository. Both sending
 * paths load and validate the general payment parameters, generate receipts, group them, and build
 * one message per group from the group's first receipt. Recipients come from the partner, its
 * contacts and the boleto requester, each filtered by EUmEmailValido, and a sender chosen by the
 * configured send type delivers the message. Each outcome is added as an occurrence on the boleto
 * or transfer, and the whole list goes to the payment service after the loop. The one Parametro
 * instance carries OAuth2 tokens between sends, and a renewed refresh token is written back and
 * persisted after each send.
 */
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Arquivos.Pagamento.Comprovantes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MeldeVel.Dominio.Pagamentos.Comprovante
{
    /// <summary>
    /// Keeps no per-call state apart from ChamadoPeloServico; the Parametro loaded inside each
    /// sending method is the only object shared across its loop iterations.
    /// </summary>
    public class ServicoComprovanteDePagamento : IServicoComprovanteDePagamento
    {
        /// <summary>
        /// Receipt repository; every pass-through method in this class delegates to it, and the
        /// sending paths use it to generate receipts.
        /// </summary>
        private readonly ITodosOsComprovantes _todosOsComprovantes;

        /// <summary>
        /// Used only to persist the parameters after an OAuth2 token change.
        /// </summary>
        private readonly ITodosOsParametros _todosOsParametros;

        /// <summary>
        /// Supplies the payment-method descriptions read by the two ObterDescricao helpers.
        /// </summary>
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;

        /// <summary>
        /// Checks the general parameters before either real sending path starts; the test send does
        /// not run it.
        /// </summary>
        private readonly IValidator<Parametro> _validatorParamentoEmail;

        /// <summary>
        /// Fills a template string from a dictionary of field names and values.
        /// </summary>
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;

        /// <summary>
        /// Loads the contacts for a whole batch of partner codes in one call.
        /// </summary>
        private readonly ITodosOsParceiroContato _todosOsParceiroContato;

        /// <summary>
        /// Source of the Parametro read at the start of each sending method.
        /// </summary>
        private readonly IServicoDeParametro _servicoDeParametro;

        /// <summary>
        /// Gives the user name written on occurrences when the class is not called by the service.
        /// </summary>
        private readonly IUsuarioConectado _usuarioConectado;

        private readonly IServicoDePagamento _servicoDePagamento;

        /// <summary>
        /// Gives the machine name written on occurrences when ChamadoPeloServico is set.
        /// </summary>
        private readonly IInformacoesAmbiente _informacoesAmbiente;

        /// <summary>
        /// Caso o servido esteja fazendo o envio indica que o serviço não deverá buscar o usuario na interface
        /// agente está usando para ocerver a ocorrencia do envio do comprovante
        /// </summary>
        public bool ChamadoPeloServico { get; set; }

        /// <summary>
        /// Returns a sender for the configured EmailTipoEnvioEnum.
        /// </summary>
        private readonly IFabricaEnvioDeEmail _fabricaEnvioDeEmail;

        public ServicoComprovanteDePagamento(ITodosOsComprovantes todosOsComprovantes, ITodosOsParametros todosOsParametros,
            ITodosOsEnumeradores todosOsEnumeradores, ITodosOsParceiroContato todosOsParceiroContato,
            IValidator<Parametro> validatorParamentoEmail, ITodasAsTemplateDeString todasAsTemplateDeString,
            IServicoDeParametro servicoDeParametro, IUsuarioConectado usuarioConectado, IServicoDePagamento servicoDePagamento,
            IInformacoesAmbiente informacoesAmbiente, IFabricaEnvioDeEmail fabricaEnvioDeEmail)
        {
            _validatorParamentoEmail = validatorParamentoEmail;
            _todasAsTemplateDeString = todasAsTemplateDeString;
            _todosOsParceiroContato = todosOsParceiroContato;
            _todosOsEnumeradores = todosOsEnumeradores;
            _todosOsParametros = todosOsParametros;
            _todosOsComprovantes = todosOsComprovantes;
            _servicoDeParametro = servicoDeParametro;
            _usuarioConectado = usuarioConectado;
            _servicoDePagamento = servicoDePagamento;
            _informacoesAmbiente = informacoesAmbiente;
            _fabricaEnvioDeEmail = fabricaEnvioDeEmail;
        }

        public void EmitirComprovante(List<Administracoes.Boletos.Boleto> boletos)
        {
            _todosOsComprovantes.EmitirComprovante(boletos);
        }

        public void EmitirComprovante(List<TransferenciaParaCliente> transferenciaParaClientes)
        {
            _todosOsComprovantes.EmitirComprovante(transferenciaParaClientes);
        }

        /// <summary>
        /// Envia os comprovante de pagamento de boletos realizados
        /// </summary>
        public List<ComprovanteExcecao> EnviarEmailComprovante(List<Boleto> boletos, Action<ProgressoEnvioComprovante> acaoProcesso = null,
            bool usarEmailSolicitante = false)
        {
            // obtem os parametros de envio de email cadastrado no sistema, e monta o email para envio
            var parametrosGeraisDePagamento = _servicoDeParametro.Obter();
            // A validation failure throws before any receipt is generated or mail sent, so a
            // misconfigured account aborts the whole batch instead of filling the error list.
            _validatorParamentoEmail.ValidateAndThrow(parametrosGeraisDePagamento, "Validar envio de Email");

            // obtem a lista de comprovantes para enviar no email
            var boletosComprovante = _todosOsComprovantes.GerarComprovantes(boletos);

            // de todos os comprovantes gerado entre os boletos irá agrupar por Fornecedor e Empresa
            var comprovanteAgrupado = boletosComprovante
                .GroupBy(c => new { c.Parceiro, c.CaminhoComprovante, c.Boleto, c.NomeEmpresa, c.TransferenciaParaCliente, c.ComprovantePagamento }).ToList();

            // QuantidadeTotal counts groups, not boletos, so Progresso reaches it after the last
            // group.
            var progressoEnvioComprovante = new ProgressoEnvioComprovante() { QuantidadeTotal = comprovanteAgrupado.Count };
            // Collects one ComprovanteExcecao per failed group and is the return value.
            var boletoSemEMail = new List<ComprovanteExcecao>();

            // Contacts for all partners are fetched once before the loop; each helper then filters
            // them by partner code.
            var contatosParceiro = _todosOsParceiroContato.ObterPor(boletos.Select(c => c.CardCode).ToList(), null);
            foreach (var comprovante in comprovanteAgrupado)
            {
                // Only the first receipt in the group feeds the message text and attachment.
                var boletoComprovante = comprovante.ToList().FirstOrDefault();
                var emailsParaEnviar = new List<string>();
                // progresso
                progressoEnvioComprovante.Mensagem = "Enviando Email para o Parceiro [" + comprovante.Key.Parceiro.RazaoSocial + "]";
                // Called before each attempt with the partner name, and again after it with
                // Progresso incremented.
                acaoProcesso?.Invoke(progressoEnvioComprovante);

                // Any exception inside, from address lookup to the send itself, is caught below,
                // so one failing group does not stop the others.
                try
                {
                    // envia para o solicitae do parceito em especifico
                    if (!usarEmailSolicitante)
                    {
                        // envia para os contatos do fornecedor
                        if (parametrosGeraisDePagamento.EnviarComprovanteContatosFornecedor)
                        {
                            emailsParaEnviar.AddRange(ObterEmailsContatosFornecedor(comprovante.Key.Parceiro, contatosParceiro, boletoSemEMail));
                        }

                        // envia email de comprovante para o fornecedor
                        if (parametrosGeraisDePagamento.EnviarConprovanteFornecedor)
                        {
                            // May add null when the partner address is missing or invalid; that
                            // null is ignored by the check below and dropped when recipients are
                            // built.
                            emailsParaEnviar.Add(ObterEmailFornecedor(comprovante.Key.Parceiro, boletoSemEMail));
                        }
                    }

                    // Requester addresses are appended in both modes, so with usarEmailSolicitante
                    // set they are the only recipients.
                    PreencherEmailSolicitante(comprovante.Key.Boleto, emailsParaEnviar);

                    // Example: an invalid partner address with no valid contacts or requester
                    // leaves the list as [null], which counts as empty and throws into the catch
                    // as a recorded failure.
                    if (!emailsParaEnviar.Any(email => email != null))
                    {
                        // The text names only the requester when usarEmailSolicitante is set,
                        // since partner addresses were never tried.
                        var mensagem = usarEmailSolicitante ? "E-mail do solicitante invalido ou não informado" : "Nenhum e-mail válido no parceiro e E-mail do solicitante invalido ou não informado";
                        throw new Exception(mensagem);
                    }

                    // enviar email para os emails dos Contatos e do Fornecedor  
                    var sender = _fabricaEnvioDeEmail.ObterEnvioDeEmail(parametrosGeraisDePagamento.EmailTipoEnvioEnum);
                    var emailParamentro = ObterEmailParamentro(parametrosGeraisDePagamento, boletoComprovante, emailsParaEnviar);

                    // The sender receives the OAuth2 object built inside emailParamentro and may
                    // replace its tokens; the update below compares them with the stored values.
                    sender.EnviarEmail(emailParamentro);

                    // Must run after the send so a renewed token is saved before the next group
                    // reuses the same Parametro.
                    AtualizarParametroSeNecessario(parametrosGeraisDePagamento, emailParamentro.ParamOAuth2);

                    var boleto = comprovante.Key.Boleto;
                    // The success occurrence is added to the boleto in memory; it is stored by the
                    // payment service after the loop.
                    boleto.ListaDeOcorrenciasDoPagamento.Add(new OcorrenciasDoPagamento() { ChaveBoleto = boleto.BoeKey, Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.Comprovante), Ocorrencia = "Envio do comprovante por e-mail", UsuarioProcesso = ObterUsuarioDoProcesso(), DataProcesso = DateTime.Now });
                }
                catch (System.Exception e)
                {
                    // atualiza a lista de boletos que ocorreram erros ao envia email
                    boletoSemEMail.Add(new ComprovanteExcecao
                    {
                        Codigo = comprovante.Key.Boleto.BoeKey,
                        Numero = comprovante.Key.Boleto.BoeNum,
                        ParceiroCodigo = comprovante.Key.Parceiro.Codigo,
                        ParceiroNome = comprovante.Key.Parceiro.RazaoSocial,
                        Vencimento = comprovante.Key.Boleto.DataVencimento,
                        ValorDocumento = comprovante.Key.Boleto.BoeSum,
                        Email = comprovante.Key.Parceiro.Email,
                        EmailSolicitante = comprovante.Key.Boleto.EmailSolicitante,
                        LogProcesso = e.Message,
                        pareceiro = new List<Parceiro> { comprovante.Key.Parceiro }
                    });
                    // The failure occurrence keeps the exception text so the boleto history shows
                    // why no email went out.
                    var boleto = comprovante.Key.Boleto;
                    boleto.ListaDeOcorrenciasDoPagamento.Add(new OcorrenciasDoPagamento() { ChaveBoleto = boleto.BoeKey, Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.Comprovante), Ocorrencia = "Erro [" + e.Message + "] no envio do comprovante por e-mail", UsuarioProcesso = ObterUsuarioDoProcesso(), DataProcesso = DateTime.Now });
                }

                // progresso
                progressoEnvioComprovante.Progresso++;
                acaoProcesso?.Invoke(progressoEnvioComprovante);
            }
            // Runs once for the whole input list after every group, so success and failure
            // occurrences go in together; an exception here reaches the caller.
            _servicoDePagamento.IncluirOcorreciaNoPagamento(boletos);
            return boletoSemEMail;
        }


        private string ObterUsuarioDoProcesso()
        {
            // Example: with ChamadoPeloServico set and machine name APP01 this gives "SERVICO -
            // APP01"; otherwise it gives the connected user's name.
            return this.ChamadoPeloServico ? "SERVICO - " + _informacoesAmbiente.NomeMaquina : _usuarioConectado.UserName;
        }

        public List<Parceiro> EnviarEmailComprovante(List<TransferenciaParaCliente> transferenciaParaCliente, Action<ProgressoEnvioComprovante> acaoProcesso = null)
        {
            var parametrosGeraisDePagamento = _servicoDeParametro.Obter();
            _validatorParamentoEmail.ValidateAndThrow(parametrosGeraisDePagamento, "Validar envio de Email");

            // The sender is created once before the loop here, while the boleto path obtains it
            // per group.
            var sender = _fabricaEnvioDeEmail.ObterEnvioDeEmail(parametrosGeraisDePagamento.EmailTipoEnvioEnum);

            var transferenciasComprovante = _todosOsComprovantes.GerarComprovantes(transferenciaParaCliente);

            var comprovanteAgrupado = transferenciasComprovante
                .GroupBy(c => new { c.Parceiro, c.CaminhoComprovante, c.Boleto, c.NomeEmpresa, c.TransferenciaParaCliente }).ToList();
            var progressoEnvioComprovante = new ProgressoEnvioComprovante();
            progressoEnvioComprovante.QuantidadeTotal = comprovanteAgrupado.Count;

            // A partner can be added here more than once: for its own invalid address, for invalid
            // contacts, and again for a failed send.
            var listaDeParceirosSemEmail = new List<Parceiro>();

            // ir buscar todos os contatos de todds os parceiros
            var contatosParceiro = _todosOsParceiroContato.ObterPor(transferenciaParaCliente.Select(c => c.CodigoCliente).ToList(), null);

            // Address lookup runs outside the try on this path, so an exception there ends the
            // method before the remaining groups and before occurrences are passed on.
            foreach (var comprovante in comprovanteAgrupado)
            {
                var emailsParaEnviar = new List<string>();
                progressoEnvioComprovante.Mensagem = "Enviando Email para o Parceiro [" + comprovante.Key.Parceiro.RazaoSocial + "]";
                acaoProcesso?.Invoke(progressoEnvioComprovante);
                // envia email de comprovante para o fornecedor
                if (parametrosGeraisDePagamento.EnviarComprovanteContatosFornecedor)
                {
                    emailsParaEnviar.AddRange(ObterEmailsContatosFornecedorTransfCliente(comprovante.Key.Parceiro, contatosParceiro, listaDeParceirosSemEmail));
                }

                if (parametrosGeraisDePagamento.EnviarConprovanteFornecedor)
                {
                    emailsParaEnviar.Add(ObterEmailFornecedorTransfCliente(comprovante.Key.Parceiro, listaDeParceirosSemEmail));
                }

                // monta o emai de acordo com os parametrosDeEmmail
                try
                {
                    // enviar email para os emails dos Contatos e do Fornecedor
                    var emailParamentro = ObterEmailParamentro(parametrosGeraisDePagamento, comprovante.ToList().FirstOrDefault(), emailsParaEnviar);
                    // No empty-recipient check is made on this path before sending.
                    sender.EnviarEmail(emailParamentro);

                    AtualizarParametroSeNecessario(parametrosGeraisDePagamento, emailParamentro.ParamOAuth2);

                    var transferenciaId = comprovante.Key.TransferenciaParaCliente;
                    // The transfer Id is stored in ChaveBoleto, the same field that holds boleto
                    // keys on the other path.
                    transferenciaId.Ocorrencias.Add(new OcorrenciasDoPagamento() { ChaveBoleto = transferenciaId.Id, Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.Comprovante), Ocorrencia = "Envio do comprovante por e-mail", UsuarioProcesso = ObterUsuarioDoProcesso(), DataProcesso = DateTime.Now });
                }
                catch (System.Exception e)
                {
                    // Appends to any note set by the address helpers, which replace Observacoes
                    // rather than append to it.
                    comprovante.Key.Parceiro.Observacoes += "; Erros ao enviar email motivo: " + e.Message;
                    listaDeParceirosSemEmail.Add(comprovante.Key.Parceiro);
                    var transferenciaId = comprovante.Key.TransferenciaParaCliente;
                    transferenciaId.Ocorrencias.Add(new OcorrenciasDoPagamento() { ChaveBoleto = transferenciaId.Id, Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.Comprovante), Ocorrencia = "Erro [" + e.Message + "] no envio do comprovante por e-mail", UsuarioProcesso = ObterUsuarioDoProcesso(), DataProcesso = DateTime.Now });
                }

                progressoEnvioComprovante.Progresso++;
                acaoProcesso?.Invoke(progressoEnvioComprovante);
            }
            // As with boletos, occurrences from every group are handed over in one call after the
            // loop.
            _servicoDePagamento.IncluirOcorreciaNoPagamento(transferenciaParaCliente);
            return listaDeParceirosSemEmail;
        }

        public bool EUmEmailValido(string email)
        {
            // The local part is either a quoted string or starts with a letter or digit, has no
            // two dots in a row and ends with a letter or digit before @; the domain is either a
            // bracketed IPv4 literal or dot-separated labels whose last label is 2 to 24
            // characters.
            const string padrao = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                                  @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

            // A null or empty string is invalid. The match ignores case, so the [a-z] classes
            // also accept upper-case letters.
            var asSeemsToBeValid = !string.IsNullOrEmpty(email) && Regex.IsMatch(email, padrao, RegexOptions.IgnoreCase);

            if (!asSeemsToBeValid && !string.IsNullOrEmpty(email) && email.Contains("_@"))
            { // aceitar os underlines se forem antes do @ ex: abc_@abc.com.br
                return true;
            }
            return asSeemsToBeValid;
        }

        public void EnviarEmailComprovanteTeste()
        {
            // Every test receipt is sent, each to the single EmailTeste address; parameters are
            // not validated and nothing is caught, so a failure stops the run and reaches the
            // caller.
            var boletosComprovante = _todosOsComprovantes.ObterComprovanteParaTeste();
            var parametrosGeraisDePagamento = _servicoDeParametro.Obter();
            var sender = _fabricaEnvioDeEmail.ObterEnvioDeEmail(parametrosGeraisDePagamento.EmailTipoEnvioEnum);

            foreach (var boletoComprovante in boletosComprovante)
            {
                // ehTeste replaces only the subject; the body still comes from the custom template
                // or the default text.
                var emailParamentro = ObterEmailParamentro(parametrosGeraisDePagamento, boletoComprovante, new List<string>() { parametrosGeraisDePagamento.EmailTeste }, true);
                // envia um email de teste para a empresa
                sender.EnviarEmail(emailParamentro);

                // Saves a renewed token between test sends, as the real sending paths do.
                AtualizarParametroSeNecessario(parametrosGeraisDePagamento, emailParamentro.ParamOAuth2);
            }
        }

        private string ObterEmailFornecedorTransfCliente(Parceiro parceiro, List<Parceiro> parceirosSemEMail)
        {
            // Records the partner with a note when its address is null or fails EUmEmailValido.
            if (parceiro.Email == null || !EUmEmailValido(parceiro.Email))
            {
                parceiro.Observacoes = "O email cadastro para o parciero e inválido";
                parceirosSemEMail.Add(parceiro);
            }

            return parceiro.Email;
        }

        private List<string> ObterEmailsContatosFornecedorTransfCliente(Parceiro parceiro, List<ParceiroContato> contatosParceiro, List<Parceiro> parceirosSemEmail)
        {
            // pegar os contatos do fornecedor
            parceiro.Contatos = contatosParceiro.Where(c => c.ParceiroCodigo == parceiro.Codigo).ToList();

            //verificar se o email dos parceiros é válido, a partir do parceiro
            var contatoComEmailInvalido = parceiro.Contatos.Where(c => c.Email == null || !EUmEmailValido(c.Email)).ToList();
            // Example: a contact Ana with an invalid address and a contact Rui with a valid one
            // set the note to name [Ana], record the partner, and return only Rui's address.
            if (contatoComEmailInvalido.Any())
            {
                parceiro.Observacoes = "Os contatos [" + string.Join(",", contatoComEmailInvalido.Select(c => c.Nome)) + "] do parceiro comtém endereços de email inválidos";
                parceirosSemEmail.Add(parceiro);
            }

            return parceiro.Contatos.Where(c => c.Email != null && EUmEmailValido(c.Email)).Select(c => c.Email).ToList();
        }

        private string ObterEmailFornecedor(Parceiro parceiro, List<ComprovanteExcecao> boletoSemEMail)
        {
            // Gives null rather than throwing or recording anything; the caller depends on later
            // null filtering.
            if (parceiro.Email == null || !EUmEmailValido(parceiro.Email)) return null;
            return parceiro.Email;
        }

        /// <summary>
        /// Replaces parceiro.Contatos with the matching contacts and returns only addresses that
        /// pass EUmEmailValido; invalid ones are skipped without any note, unlike the transfer
        /// variant.
        /// </summary>
        private List<string> ObterEmailsContatosFornecedor(Parceiro parceiro, List<ParceiroContato> contatosParceiro, List<ComprovanteExcecao> boletoSemEMail)
        {
            // pegar os contatos do fornecedor
            parceiro.Contatos = contatosParceiro.Where(c => c.ParceiroCodigo == parceiro.Codigo).ToList();

            return parceiro.Contatos.Where(c => c.Email != null && EUmEmailValido(c.Email)).Select(c => c.Email).ToList();
        }

        private void PreencherEmailSolicitante(Boleto boleto, List<string> listaEmailParaEnviar)
        {
            // A null or empty requester field adds nothing.
            if (string.IsNullOrEmpty(boleto.EmailSolicitante)) return;

            // pode vir independente do cliente, então esta validando novamete o email do parceiro
            var emailsSolicitantes = boleto.EmailSolicitante.Replace(";", "#").Replace(",", "#").Replace(" ", "#").Split('#').ToList();
            emailsSolicitantes.ForEach(email =>
            {
                if (string.IsNullOrEmpty(email?.Trim())) return; // consierar quando vir null
                // Invalid requester addresses are dropped without recording an error.
                if (!EUmEmailValido(email))
                {
                    return;
                }

                listaEmailParaEnviar.Add(email);
            });
        }

        private ParametroEmail ObterEmailParamentro(Parametro paramentrosGerais, PagamentoComprovante boletoComprovante, List<string> emailsParaEnviar, bool ehTeste = false)
        {
            var comprovantePagamento = boletoComprovante.ComprovantePagamento;
            var dataPagamento = comprovantePagamento.DataPagamento;
            var dataVencimento = comprovantePagamento.DataVencimento;
            var valorPagamento = comprovantePagamento.ValorPagamento;
            var banco = comprovantePagamento.FormaDePagamentoBanco;
            var autenticacao = comprovantePagamento.Autenticacao;
            var caminhoDoComprovante = boletoComprovante.CaminhoComprovante;
            // A non-empty custom template is filled with the receipt fields plus NomeDaEmpresa;
            // otherwise a fixed subject with company name and payment date is used.
            var assunto = !string.IsNullOrEmpty(paramentrosGerais.EmailAssuntoCustomizadoTemplate) ? ObterTemplateEmailCustomizado(paramentrosGerais.EmailAssuntoCustomizadoTemplate, boletoComprovante) : boletoComprovante.NomeEmpresa + " - Comprovante de pagamento realizado em " + dataPagamento;
            // The default body formats the amount with "C", so currency symbol and separators
            // follow the current culture.
            var mensagem = !string.IsNullOrEmpty(paramentrosGerais.EmailMensagemCustomizadaTemplate) ? ObterTemplateEmailCustomizado(paramentrosGerais.EmailMensagemCustomizadaTemplate, boletoComprovante) : "Segue anexo o comprovante de pagamento de " + banco + " realizado em " + dataPagamento + " no valor de " + valorPagamento.ToString("C") + ". Autenticação:" + autenticacao;

            //Ajuste feito devido a sobreposição da mensagem e do asunto da mensagem de teste
            if (ehTeste)
                assunto = "Teste Envio de Comprovante de Pagamento Realizado pela Empresa [" + boletoComprovante.NomeEmpresa + "]";

            // Null OAuth2 values become empty strings and DateTime.MinValue, so an account with no
            // stored refresh token starts with an empty one, which AtualizarParametroSeNecessario
            // ignores unless the sender fills it.
            var rs = new ParametroEmail
            {
                Usuario = paramentrosGerais.EmailUsuario,
                Porta = paramentrosGerais.PortaSmtp,
                Senha = paramentrosGerais.EmailSenha,
                Smtp = paramentrosGerais.ServidorSmtp,
                UsaTsl = paramentrosGerais.HabilitarTls,
                ParamOAuth2 = new ParametroEmailOAuth2
                {
                    Comunicacao1 = paramentrosGerais.EmailAuth2Comunicacao1,
                    Comunicacao2 = paramentrosGerais.EmailAuth2Comunicacao2,
                    Comunicacao3 = paramentrosGerais.EmailAuth2Comunicacao3,
                    JsonCredenciais = paramentrosGerais.EmailAuth2Json,
                    RefreshToken = paramentrosGerais.EmailAuth2JsonTxt ?? string.Empty,
                    EmailLogin = paramentrosGerais.EnderecoEmail,
                    TokenAcesso = paramentrosGerais.EmailAuth2AcessToken ?? string.Empty,
                    ValidadeTokenAcesso = paramentrosGerais.EmailAuth2ValidadeAcessToken ?? DateTime.MinValue,
                }
            };
            // The receipt file is attached only when a path exists.
            if (caminhoDoComprovante != null)
                rs.Mensagem.Anexos.Add(caminhoDoComprovante);

            var listaEmail = new List<EnderecoEmail>();
            // Null entries are dropped here. ObterEmailFornecedor gives null for a partner's
            // missing or invalid Email, and this filter keeps it out of the recipient list.
            emailsParaEnviar.Where(email => email != null).ToList().ForEach(email => listaEmail.Add(new EnderecoEmail { Email = email }));
            rs.Mensagem.Para.AddRange(listaEmail);
            // EmailCco is placed in the Copia list of the message.
            if (!string.IsNullOrEmpty(paramentrosGerais.EmailCco))
                rs.Mensagem.Copia.Add(new EnderecoEmail { Email = paramentrosGerais.EmailCco });

            // The sender address comes from EnderecoEmail, the same value used as the OAuth2
            // login.
            rs.Mensagem.De.Email = paramentrosGerais.EnderecoEmail;
            rs.Mensagem.Assunto = assunto;
            rs.Mensagem.CorpoDaMensagem = mensagem;
            // The body is marked as HTML, including custom template output.
            rs.Mensagem.EmHtml = true;

            return rs;
        }

        /// <summary>
        /// Obtem o template customizado para o email de comprovante
        /// </summary>
        private string ObterTemplateEmailCustomizado(string tempalteEmailCustomizado, PagamentoComprovante boletoComprovante)
        {
            // The field dictionary comes from the repository for this receipt's payment data.
            var camposEValoresParaComprovante = ObterCamposEValoresParaComprovante(boletoComprovante.ComprovantePagamento);
            // Dictionary.Add throws ArgumentException if the field set already holds
            // NomeDaEmpresa.
            camposEValoresParaComprovante.Add("NomeDaEmpresa", boletoComprovante.NomeEmpresa);

            var emailFormatado = _todasAsTemplateDeString.ObterTemplateDaString(camposEValoresParaComprovante, tempalteEmailCustomizado);
            return emailFormatado;
        }

        private string ObterDescricaoTipoPagamentoTransferenciaCliente()
        {
            var tiposPagamento = _todosOsEnumeradores.ObterTodos<TiposDeMeioPagamento>();
            // Loads all payment-method enumerators and returns the transfer-to-client description,
            // or null if none matches.
            return tiposPagamento.FirstOrDefault(tipoPagamento => tipoPagamento.ID == TiposDeMeioPagamento.TransferenciaParaCliente)?.Description;
        }

        private string ObterDescricaoTipoPagamento(Boleto boleto)
        {
            var tiposPagamento = _todosOsEnumeradores.ObterTodos<TiposDeMeioPagamento>();
            // Matches on the boleto's TipoMeioPagamentoEnum; gives null when no enumerator has
            // that ID.
            return tiposPagamento.FirstOrDefault(tipoPagamento => tipoPagamento.ID == boleto.TipoMeioPagamentoEnum)?.Description;
        }

        public void ImprimirComprovante(List<Boleto> boletos, string diretorioDestino)
        {
            _todosOsComprovantes.ImprimirComprovante(boletos, diretorioDestino);
        }

        public void ImprimirComprovante(List<TransferenciaParaCliente> transferenciaParaClientes, string diretorioDestino)
        {
            _todosOsComprovantes.ImprimirComprovante(transferenciaParaClientes, diretorioDestino);
        }

        public void ImprimirComprovante(List<Boleto> boletos)
        {
            _todosOsComprovantes.ImprimirComprovante(boletos);
        }

        public void ImprimirComprovante(List<TransferenciaParaCliente> transferenciaParaClientes)
        {
            _todosOsComprovantes.ImprimirComprovante(transferenciaParaClientes);
        }

        public Dictionary<string, object> ObterCamposEValoresParaComprovante(ComprovantePagamento comprovantePagamento, bool ehTeste = false)
        {
            return _todosOsComprovantes.ObterCamposEValoresParaComprovante(comprovantePagamento, ehTeste);
        }

        public string ObterAssunto(ComprovantePagamento comprovantePagamento, string template, bool ehTeste = false)
        {
            // Throws before any lookup when the template is null or empty.
            if (string.IsNullOrEmpty(template))
                throw new Exception("Nenhum Template Informado!");

            // Unlike ObterTemplateEmailCustomizado, no NomeDaEmpresa field is added here, and
            // ehTeste is passed on to the field lookup.
            var camposEValoresParaComprovante = _todosOsComprovantes.ObterCamposEValoresParaComprovante(comprovantePagamento, ehTeste);

            var emailFormatado = _todasAsTemplateDeString.ObterTemplateDaString(camposEValoresParaComprovante, template);
            return emailFormatado;
        }

        public PagamentoComprovante ObterComprovanteParaTeste()
        {
            // Returns only the first test receipt, or null if there are none;
            // EnviarEmailComprovanteTeste instead sends all of them.
            return _todosOsComprovantes.ObterComprovanteParaTeste().FirstOrDefault();
        }

        public List<PagamentoComprovante> GerarComprovantes(List<Boleto> boletos)
        {
            return _todosOsComprovantes.GerarComprovantes(boletos);
        }

        public List<PagamentoComprovante> GerarComprovantes(List<TransferenciaParaCliente> transferenciaParaClientes)
        {
            return _todosOsComprovantes.GerarComprovantes(transferenciaParaClientes);
        }

        public void ImprimirComprovante(List<TransferenciaEntreConta> transferenciaEntreContas, string diretorioDestino)
        {
            _todosOsComprovantes.ImprimirComprovante(transferenciaEntreContas, diretorioDestino);
        }

        private void AtualizarParametroSeNecessario(Parametro paramentrosGerais, ParametroEmailOAuth2 parametroEmailOAuth2)
        {
            // Returns without saving when the sender left the refresh token blank or unchanged, so
            // a send that did not renew it causes no write.
            if (string.IsNullOrWhiteSpace(parametroEmailOAuth2.RefreshToken) || parametroEmailOAuth2.RefreshToken == paramentrosGerais.EmailAuth2JsonTxt) return;
            // é uma chamda para gera um novo refrensh token ou atualizado de acordo com a sessão do usuário
            paramentrosGerais.EmailAuth2JsonTxt = parametroEmailOAuth2.RefreshToken;
            paramentrosGerais.EmailAuth2AcessToken = parametroEmailOAuth2.TokenAcesso;
            paramentrosGerais.EmailAuth2ValidadeAcessToken = parametroEmailOAuth2.ValidadeTokenAcesso;
            // Persists the whole Parametro; since the sending loops reuse this instance, later
            // groups build their OAuth2 settings from the new tokens.
            _todosOsParametros.Atualizar(paramentrosGerais);
        }
    }
}
