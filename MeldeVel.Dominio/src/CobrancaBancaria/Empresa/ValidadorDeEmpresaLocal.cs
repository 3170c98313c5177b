/*
 * Validates an EmpresaLocal through named FluentValidation rule sets for saving, removing, testing
 * e-mail, sending e-mail and sending WhatsApp, so callers choose the rules by rule-set name. For
 * an existing company, saving blocks changes to its code, branch code or database while stored
 * bank slips reference it, and removal is blocked the same way. Each of those checks loads the
 * stored company from the company repository. Each then ends in one shared helper that sets the
 * error text and asks the slip repository whether any slips exist. The e-mail settings rules come
 * from one helper reused by three rule sets.
 */
using FluentValidation;
using FluentValidation.Resources;
using FluentValidation.Validators;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Emails;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    public class ValidadorDeEmpresaLocal : AbstractValidator<EmpresaLocal>
    {
        /// <summary>
        /// Used only to ask whether any bank slip references a company code. A positive answer
        /// blocks code, branch and database changes and removal.
        /// </summary>
        private readonly ITodosOsBoletosDeCobranca _todosOsBoletosDeCobranca;
        private readonly ITodasAsEmpresaLocal _todasAsEmpresaLocal;
        /// <summary>
        /// These filter objects are injected once and then overwritten before each lookup in
        /// EhValidaAhAlteracaoDoCodigo. Afterwards they hold the database and branch of the last
        /// company validated.
        /// </summary>
        private readonly IFiltroEmpresaLocalPorBancoDados _filtroEmpresaLocalPorBancoDados;
        private readonly IFiltroEmpresaLocalPorCodigoDaFilial _filtroEmpresaLocalPorCodigoDaFilial;
        private readonly IServicoPropriedadeEmail _servicoPropriedadeEmail;

        /// <summary>
        /// Rules are registered once here and evaluated on each Validate call with a matching
        /// rule-set name. Every rule below sits inside a named set, so the names must match the
        /// ones callers pass exactly.
        /// </summary>
        public ValidadorDeEmpresaLocal(ITodosOsBoletosDeCobranca todosOsBoletosDeCobranca, ITodasAsEmpresaLocal todasAsEmpresaLocal, IFiltroEmpresaLocalPorBancoDados filtroEmpresaLocalPorBancoDados, IFiltroEmpresaLocalPorCodigoDaFilial filtroEmpresaLocalPorCodigoDaFilial, IServicoPropriedadeEmail servicoPropriedadeEmail)
        {
            _todosOsBoletosDeCobranca = todosOsBoletosDeCobranca;
            _todasAsEmpresaLocal = todasAsEmpresaLocal;
            _filtroEmpresaLocalPorBancoDados = filtroEmpresaLocalPorBancoDados;
            _filtroEmpresaLocalPorCodigoDaFilial = filtroEmpresaLocalPorCodigoDaFilial;
            _servicoPropriedadeEmail = servicoPropriedadeEmail;

            RuleSet("SALVAR", () =>
             {
                 // Codigo is an int, so NotEmpty fails on 0. Under FluentValidation's default
                 // cascade the Must still runs afterwards, and its Codigo <= 0 guard then passes.
                 RuleFor(c => c.Codigo)
                         .NotEmpty().WithMessage("Código da Empresa é obrigatório.")
                         .Must(EhValidaAhAlteracaoDoCodigo);

                 RuleFor(c => c.BancoDeDados)
                         .NotEmpty().WithMessage("Banco de Dados da Empresa é obrigatório.")
                         .Must(EhValidaAhAlteracaoNoBancoDeDados);

                 RuleFor(c => c.NomeDaEmpresa)
                         .NotEmpty().WithMessage("O nome da Empresa é obrigatório.");

                 // The rule is attached to UsarNfeTerceiro, but the predicate also reads
                 // SoftwareTerceiroNfeEnum. Enabling third-party NF-e while Nenhum is selected
                 // fails.
                 RuleFor(c => c.UsarNfeTerceiro)
                         .Must(EhSoftwareDeTerceiroValido).WithMessage("O software de terceiro tem que ser informado.");

                 RuleFor(c => c.CodigoDaFilial)
                         .Must(EhValidaAhAlteracaoDoCodigoDaFilial);

                 // These helpers call RuleFor inside the When action, so their rules join the
                 // SALVAR set and run only when the flag is true.
                 When(c => c.EnviarEmail, ValidarConfiguracaoDeEmail);
                 When(c => c.SalvarBoleto, ValidaDiretorioBoletoEmpresa);
             });

            // Removal checks only the code. It passes when the company is not stored or has no
            // bank slips.
            RuleSet("Remover", () =>
            {
                RuleFor(c => c.Codigo).Must(EhValidaAhExclusaoDaEmpresa);
            });

            // Runs the full e-mail configuration rules whether or not EnviarEmail is set, and also
            // requires a test recipient.
            RuleSet("Validar Teste de Email", () =>
             {
                 ValidarConfiguracaoDeEmail();
                 RuleFor(c => c.EmailTeste)
                         .NotEmpty().WithMessage("Endereço do E-mail de teste é obrigatório");
             });

            RuleSet("Validar envio de Email", ValidarConfiguracaoDeEmail);
            RuleSet("Validar envio de WhatsApp", () =>
            {
                // The Must fails whenever WhatsApp is disabled, so this set always reports the
                // not-enabled error for such a company. The credential checks below run only when
                // WhatsApp is enabled.
                RuleFor(c => c.EnviarMensagemWatsApp).Must(ValidaEnivoApiWhasApp);

                When(x => x.EnviarMensagemWatsApp, () =>
                {
                    RuleFor(c => c.NumeroApiWhatsApp)
                             .NotEmpty().WithMessage("Numero Host não configurado para envio por WhatsApp");
                    RuleFor(c => c.TokenApiWhatsApp)
                            .NotEmpty().WithMessage("Token Api não configurado para envio por WhatsApp");
                    RuleFor(c => c.ChaveSecretaApiWhatsApp)
                            .NotEmpty().WithMessage("Chave Api não configurado para envio por WhatsApp");
                });
            });

            RuleSet("Validar envio de WhatsApp", () =>
            {
                RuleFor(c => c.EnviarMensagemWatsApp).Must(ValidaEnivoApiWhasApp);

                When(x => x.EnviarMensagemWatsApp, () =>
                {
                    RuleFor(c => c.NumeroApiWhatsApp)
                             .NotEmpty().WithMessage("Numero Host não configurado para envio por WhatsApp");
                    RuleFor(c => c.TokenApiWhatsApp)
                            .NotEmpty().WithMessage("Token Api não configurado para envio por WhatsApp");
                    RuleFor(c => c.ChaveSecretaApiWhatsApp)
                            .NotEmpty().WithMessage("Chave Api não configurado para envio por WhatsApp");
                });
            });
        }

        private bool EhSoftwareDeTerceiroValido(EmpresaLocal empresaLocal, bool usaSoftwareTerceiro)
        {
            return !usaSoftwareTerceiro || empresaLocal.SoftwareTerceiroNfeEnum != TipoSoftwareTerceiroNfeEnum.Nenhum;
        }

        /// <summary>
        /// The method reads the flag from the entity; it holds the same value as the enviarWhatsApp
        /// argument. Before returning false, the local function replaces the rule's message with
        /// one naming the company.
        /// </summary>
        private bool ValidaEnivoApiWhasApp(EmpresaLocal empresa, bool enviarWhatsApp, PropertyValidatorContext contexto)
        {
            void MsgErro() => contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new StaticStringSource($"WhatsApp não habilitado para a empresa [{empresa.Codigo}-{empresa.NomeDaEmpresa}");

            if (!empresa.EnviarMensagemWatsApp)
            {
                MsgErro();
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Called only inside the SALVAR When on SalvarBoleto, so the directory is required only
        /// when slips are to be saved.
        /// </summary>
        private void ValidaDiretorioBoletoEmpresa()
        {
            RuleFor(c => c.DiretorioParaBoleto)
                    .NotEmpty().WithMessage("Diretório não informado para salva boleto");
        }

        /// <summary>
        /// Checks whether another stored record already occupies this company's database and branch
        /// pair. New records (Codigo &lt;= 0) pass. Example: saving code 5 for database X, branch
        /// 1, while X/1 is stored as code 3. The codes differ, so the save passes only if code 3
        /// has no slips, and the message names company 3.
        /// </summary>
        private bool EhValidaAhAlteracaoDoCodigo(EmpresaLocal empresaLocal, int codigo, PropertyValidatorContext contexto)
        {
            if (empresaLocal.Codigo <= 0)
                return true;

            // Both filters are overwritten here and passed together, so the query matches on
            // database and branch at once.
            _filtroEmpresaLocalPorBancoDados.BancoDeDados = empresaLocal.BancoDeDados;
            _filtroEmpresaLocalPorCodigoDaFilial.CodigosDeFilial = new List<int> { empresaLocal.CodigoDaFilial };
            List<IFiltroEmpresaLocal> filtroEmpresaLocal = new List<IFiltroEmpresaLocal> { _filtroEmpresaLocalPorBancoDados, _filtroEmpresaLocalPorCodigoDaFilial };
            var empresaDataBase = _todasAsEmpresaLocal.ObterPor(filtroEmpresaLocal.ToArray()).FirstOrDefault();

            // No stored record, or a record with code 0, means there is nothing to conflict with.
            if (empresaDataBase == null || empresaDataBase.Codigo == 0)
                return true;

            return empresaDataBase.Codigo == empresaLocal.Codigo || RetornoSeNaoExisteBoletoParaAEmpresa(empresaDataBase, "Alteracão do Codigo", contexto);
        }

        /// <summary>
        /// Loads the stored company by the incoming code. If its branch differs from the incoming
        /// branch, the change is allowed only when that company has no slips. New or unknown codes
        /// pass.
        /// </summary>
        private bool EhValidaAhAlteracaoDoCodigoDaFilial(EmpresaLocal empresaLocal, int codigo, PropertyValidatorContext contexto)
        {
            if (empresaLocal.Codigo <= 0)
                return true;

            var empresaDataBase = _todasAsEmpresaLocal.ObterPor(empresaLocal.Codigo);

            if (empresaDataBase == null || empresaDataBase.Codigo == 0)
                return true;

            return empresaDataBase.CodigoDaFilial == empresaLocal.CodigoDaFilial || RetornoSeNaoExisteBoletoParaAEmpresa(empresaDataBase, "Alteracão do Codigo da Filial", contexto);
        }

        /// <summary>
        /// Shared final step of the protective checks. It always installs the failure message
        /// first, which FluentValidation shows only when the returned value is false. It returns
        /// true exactly when no slip references the stored company's code, and the message uses the
        /// stored values rather than the incoming ones.
        /// </summary>
        private bool RetornoSeNaoExisteBoletoParaAEmpresa(EmpresaLocal empresaLocal, string operacao, PropertyValidatorContext contexto)
        {
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new StaticStringSource($"{operacao} não permitido para a empresa [{empresaLocal.Codigo} - {empresaLocal.NomeDaEmpresa}], Banco de Dados [{empresaLocal.BancoDeDados}], Multi-Filial [{empresaLocal.CodigoDaFilial}],\nExistem boletos gerados para essa empresa!");
            return !_todosOsBoletosDeCobranca.ExisteBoletoComAEmpresa(empresaLocal.Codigo);
        }

        /// <summary>
        /// There is no Codigo guard here. A code with no stored company passes; otherwise removal
        /// fails while slips exist for it.
        /// </summary>
        private bool EhValidaAhExclusaoDaEmpresa(EmpresaLocal empresaLocal, int arg2, PropertyValidatorContext contexto)
        {
            var empresaDataBase = _todasAsEmpresaLocal.ObterPor(empresaLocal.Codigo);

            if (empresaDataBase == null)
                return true;

            return RetornoSeNaoExisteBoletoParaAEmpresa(empresaDataBase, "Exclusão", contexto);
        }

        /// <summary>
        /// There is no Codigo &lt;= 0 shortcut here; a new code simply finds no stored company and
        /// passes.
        /// </summary>
        private bool EhValidaAhAlteracaoNoBancoDeDados(EmpresaLocal empresaLocal, string bancoDeDados, PropertyValidatorContext contexto)
        {
            var empresaDataBase = _todasAsEmpresaLocal.ObterPor(empresaLocal.Codigo);

            if (empresaDataBase == null)
                return true;

            // Uses plain string equality, so a change only in letter case counts as a database
            // change and is checked against existing slips.
            return empresaDataBase.BancoDeDados == bancoDeDados || RetornoSeNaoExisteBoletoParaAEmpresa(empresaDataBase, "Alteração do banco de dados", contexto);
        }

        /// <summary>
        /// Adds the e-mail rules to whichever rule set or When block is being built when it is
        /// called. The address is always required and must be well formed. The custom subject and
        /// message texts, plain and PIX, are required only when their flags are on.
        /// </summary>
        private void ValidarConfiguracaoDeEmail()
        {
            RuleFor(c => c.Email).NotEmpty().WithMessage("Endereço do E-mail é obrigatório")
                .EmailAddress().WithMessage("E-mail inválido");

            When(x => x.EmailCustomizaAssunto, () =>
            {
                RuleFor(c => c.EmailAssuntoCustomizado).NotEmpty().WithMessage("O assunto customizado do e-mail não foi informada.");
            });

            When(x => x.EmailCustomizaMensagem, () =>
            {
                RuleFor(c => c.EmailMensagemCustomizada).NotEmpty().WithMessage("A mensagem de customização do e-mail não foi informada.");
            });

            When(x => x.AssuntoEmailPixCustom, () =>
            {
                RuleFor(c => c.EmailAssuntoPixCustom).NotEmpty().WithMessage("O assunto customizado do e-mail para PIX não foi informada.");
            });

            When(x => x.MensagemEmailPixCustom, () =>
            {
                RuleFor(c => c.EmailMensagemPixCustom).NotEmpty().WithMessage("A mensagem de customização do e-mail para PIX não foi informada.");
            });

            // Both rules share one predicate, which passes when any recipient source is enabled:
            // contact, partner, project or custom query.
            RuleFor(c => c.EnviarEmailContato).Must(ETipoDeContatoValido).WithMessage("Deve ser selecionado uma das opções [cliente, contato, projeto ou lista customizada] para enviar o e-mail.");
            RuleFor(c => c.EnviarEmailParceiro).Must(ETipoDeContatoValido).WithMessage("Deve ser selecionado uma das opções [cliente, contato, projeto ou lista customizada] para enviar o e-mail.");

            // The required credential fields depend on the sending method. Native SMTP needs port,
            // server, user and password. For a non-string type, NotEmpty also rejects the type's
            // default value.
            When(c => c.EmailTipoEnvioEnum == TipoEnvioEmailEnum.SmtpNativo, () =>
            {
                RuleFor(c => c.EmailPorta).NotEmpty().WithMessage("A porta do servidor SMTP é obrigatória");
                RuleFor(c => c.EmailSmtp).NotEmpty().WithMessage("Endereço do servidor SMTP é obrigatório");
                RuleFor(c => c.EmailUsuario).NotEmpty().WithMessage("Usuário para o email é obrigatório");
                RuleFor(c => c.EmailSenha).NotEmpty().WithMessage("Senha para o email é obrigatório");
            });

            When(c => c.EmailTipoEnvioEnum == TipoEnvioEmailEnum.GoogleOAuth2, () =>
            {
                // This lookup runs while the constructor builds the rules, not on each validation.
                // The field labels in these messages are therefore fixed at construction.
                var propOAuth2 = _servicoPropriedadeEmail.Obter(TipoEnvioEmailEnum.GoogleOAuth2);

                RuleFor(c => c.EmailAuth2Comunicacao1).NotEmpty().WithMessage($"O Campo [{propOAuth2.LabelComunicacao1}] não foi preenchido");

                RuleFor(c => c.EmailAuth2Json).NotEmpty().WithMessage($"O Campo [{propOAuth2.LabelJsonCredencial}] não foi preenchido");
            });

            When(c => c.EmailTipoEnvioEnum == TipoEnvioEmailEnum.MicrosoftOAuth2, () =>
            {
                var propOAuth2 = _servicoPropriedadeEmail.Obter(TipoEnvioEmailEnum.MicrosoftOAuth2);

                RuleFor(c => c.EmailAuth2Comunicacao1).NotEmpty().WithMessage($"O Campo [{propOAuth2.LabelComunicacao1}] não foi preenchido");
                RuleFor(c => c.EmailAuth2Comunicacao2).NotEmpty().WithMessage($"O Campo [{propOAuth2.LabelComunicacao2}] não foi preenchido");
                RuleFor(c => c.EmailAuth2Comunicacao3).NotEmpty().WithMessage($"O Campo [{propOAuth2.LabelComunicacao3}] não foi preenchido");
            });
        }

        /// <summary>
        /// Returns true if at least one recipient source is enabled; the value of the validated
        /// property itself is not used.
        /// </summary>
        private static bool ETipoDeContatoValido(EmpresaLocal arg1, bool arg2)
        {
            return arg1.EnviarEmailContato || arg1.EnviarEmailParceiro || arg1.EnviarEmailProjeto || arg1.EmailCustomizarQuery;
        }
    }
}
