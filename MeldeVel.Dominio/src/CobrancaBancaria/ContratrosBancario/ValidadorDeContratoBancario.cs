/*
 * Validates a bank collection contract (ContratoBancario) using FluentValidation rule sets, with
 * separate rules for saving, removing and cheque custody. The constructor only stores the
 * repositories and declares the rules; the repositories are queried later, when the predicate
 * methods run during a validation call. During saving, the contract is checked against one of two
 * rule groups, chosen by EhOutrosRecebiveis, plus rules switched on by feature flags. Several
 * predicates replace the rule's error message at run time so that it can name the offending
 * licences or remittance actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using FluentValidation.Resources;
using FluentValidation.Validators;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class ValidadorDeContratoBancario : AbstractValidator<ContratoBancario>
    {
        /// <summary>
        /// These repositories are only read inside predicate methods: user-field existence checks,
        /// counts of linked boletos, remittances and returns, the stored copy of the contract, and
        /// payment-method lookup.
        /// </summary>
        private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;
        private readonly ITodosOsBoletosDeCobranca _todosOsBoletosDeCobranca;
        private readonly ITodasAsRemessaCobranca _todasAsRemessaDeCobranca;
        private readonly ITodosOsRetornoCobranca _todosOsRetornosDeCobranca;
        private readonly IEmpresaLogada _empresaLogada;
        private readonly ITodosOsContratoBancario _todosOsContratoBancario;
        private readonly ITodasAsFormasDePagamento _todasAsFormasDePagamento;

        public ValidadorDeContratoBancario(ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap,
                                           ITodosOsBoletosDeCobranca todosOsBoletosDeCobranca,
                                           ITodasAsRemessaCobranca todasAsRemessaDeCobranca,
                                           ITodosOsRetornoCobranca todosOsRetornosDeCobranca,
                                           IEmpresaLogada empresaLogada, ITodosOsContratoBancario todosOsContratoBancario,
                                           ITodasAsFormasDePagamento todasAsFormasDePagamento)
        {
            _todasAsFormasDePagamento = todasAsFormasDePagamento;
            _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
            _todosOsBoletosDeCobranca = todosOsBoletosDeCobranca;
            _todasAsRemessaDeCobranca = todasAsRemessaDeCobranca;
            _todosOsRetornosDeCobranca = todosOsRetornosDeCobranca;
            _empresaLogada = empresaLogada;
            _todosOsContratoBancario = todosOsContratoBancario;

            // Rules in "SALVAR" run only when a caller asks for this rule set by name; the other
            // named sets are independent of it.
            RuleSet("SALVAR", () =>
            {
                RuleFor(c => c.ModalidadeId).NotEmpty().WithMessage("A modalidade de cobrança está inválida.");
                RuleFor(c => c.Descricao).NotEmpty().WithMessage("O campo [Descrição] não pode ficar em branco.");
                RuleFor(c => c.EmpresaId).NotEmpty().WithMessage("Não há empresa vinculada no contrato");
                // Passes when a payment method code is filled, or when the contract comes from an
                // import (ViaImportacao), so imported contracts may omit it.
                RuleFor(c => c.FormaDePagamento).Must(EhFormaDePagamentoValido).WithMessage("Não há Forma de Pagamento vinculada no contrato");
                // An empty licence list fails here; the predicate on the next rule returns true
                // for an empty list so that the same problem is not reported twice.
                RuleFor(c => c.Licencas).NotEmpty().WithMessage("Não há licenças cadastradas.");
                // No WithMessage is given because SaoModalidadesLicencasValidas writes its own
                // message naming the clashing modalities.
                RuleFor(c => c.Licencas).Must(SaoModalidadesLicencasValidas);
                // Exactly one of these two groups applies to any contract, because the two
                // conditions are each other's negation.
                When(c => !c.EhOutrosRecebiveis, AdicionarRegrasDeContratoBancario);
                When(c => c.EhOutrosRecebiveis, AdicionarRegrasDeOutrosRecebiveis);

                RuleFor(c => c.LayoutDeRemessa).NotEmpty().WithMessage("O campo [Layout de Remessa] não pode ficar em branco.");

                // Only when CampoDeUsuarioDaParcela is the source of the due date must the parcel
                // field name for interest be filled; any other source passes.
                When(c => c.JurosBoletoAtivado, () =>
                {
                    RuleFor(c => c.JurosBoletoAtivado).Must(EValidoCampoDeUsuarioDaParcelaParaJurosDoBoleto)
                        .WithMessage("O campo [Nome do Campo na Parcela] não pode ficar em branco.");
                });

                // Both automatic-processing checks fail when an action marked for automatic
                // processing has a status outside the method's allowed list; the API variant has a
                // shorter list, so status 6 fails here but passes there.
                RuleFor(c => c.GerarRemessaAutomatica).Must(EhPermitidoProcessarAcoesDaRemessaAutomatico);
                RuleFor(c => c.RegistrarBoletoOnlineApi).Must(EhPermitidoProcessarAcoesDaRemessaAutomaticoApi);

                // The three accounting accounts are required as soon as any licence has the
                // Descontado modality.
                When(TemLicencaDescontada, () =>
                {
                    RuleFor(c => c.ContaContabilDesconto).NotEmpty().WithMessage("A conta contabil para desconto não foi preenchida.");
                    RuleFor(c => c.ContaContabilIof).NotEmpty().WithMessage("A conta contabil para IOF não foi preenchida.");
                    RuleFor(c => c.ContaContabilJuros).NotEmpty().WithMessage("A conta contabil para Juros não foi preenchida.");
                });

                When(c => c.HabilitarDescontoAvancado, () =>
                {
                    // When daily anticipation discount is on, only the second slot may be used:
                    // slots 1 and 3 must have a combo value of zero.
                    RuleFor(c => c.DescontoPorDiaDeAntecipacao).Must(EValidoDescontoPorDiaDeAntecipacao)
                        .WithMessage("Para desconto por antecipação diário preencher somente o segundo desconto");
                    RuleFor(c => c.DescontoAvancado1DiasVencimento).Must(EValidoDiasParaDescontoAvancado)
                        .WithMessage("[Desconto por Antecipação] Os dias antes do vencimento do primeiro campo não pode ser menor que zero.");
                    RuleFor(c => c.DescontoAvancado2DiasVencimento).Must(EValidoDiasParaDescontoAvancado)
                        .WithMessage("[Desconto por Antecipação] Os dias antes do vencimento do segundo campo não pode ser menor que zero.");
                    RuleFor(c => c.DescontoAvancado3DiasVencimento).Must(EValidoDiasParaDescontoAvancado)
                        .WithMessage("[Desconto por Antecipação] Os dias antes do vencimento do terceiro campo não pode ser menor que zero.");
                    // Each user-field rule checks the field against the table or tables chosen by
                    // the matching combo (1, 2 or 3); a combo value outside the four mapped types
                    // passes without a lookup.
                    RuleFor(c => c.DescontoAvancado1CampoDeUsuario)
                        .Must(EValidoCampoDeUsuarioParaDecontoAvancado1)
                        .WithMessage("[Desconto por Antecipação] Campo de usuário o primeiro campo não existe na tabela informada !");
                    RuleFor(c => c.DescontoAvancado2CampoDeUsuario)
                        .Must(EValidoCampoDeUsuarioParaDecontoAvancado2)
                        .WithMessage("[Desconto por Antecipação] Campo de usuário o segundo campo não existe na tabela informada !");
                    RuleFor(c => c.DescontoAvancado3CampoDeUsuario)
                        .Must(EValidoCampoDeUsuarioParaDecontoAvancado3)
                        .WithMessage("[Desconto por Antecipação] Campo de usuário o terceiro campo não existe na tabela informada !");
                });

                // Each of the five properties runs the same check, which passes when any one of
                // the five is filled. With all five empty, the same message is therefore reported
                // five times, and filling any single one clears all five.
                When(c => c.HabilitaCentroDeCusto, () =>
                {
                    RuleFor(c => c.CentroDeLucro).Must(EValidoOCentroDeCusto)
                        .WithMessage("Deve ser preenchido pelo menos um centro de custo.");
                    RuleFor(c => c.CentroDeLucro2).Must(EValidoOCentroDeCusto)
                        .WithMessage("Deve ser preenchido pelo menos um centro de custo.");
                    RuleFor(c => c.CentroDeLucro3).Must(EValidoOCentroDeCusto)
                        .WithMessage("Deve ser preenchido pelo menos um centro de custo.");
                    RuleFor(c => c.CentroDeLucro4).Must(EValidoOCentroDeCusto)
                        .WithMessage("Deve ser preenchido pelo menos um centro de custo.");
                    RuleFor(c => c.CentroDeLucro5).Must(EValidoOCentroDeCusto)
                        .WithMessage("Deve ser preenchido pelo menos um centro de custo.");
                });

                When(c => c.DescontoAtivadoParaBoleto, () =>
                {
                    // The percentage range is checked only for PercentualFixo, and the field name
                    // only for the two modalities that read it from a user field.
                    RuleFor(c => c.DescontoBoletoPercentual).Must(EValidoOPercentualDeDescontoDoBoleto)
                        .WithMessage("O desconto deve ser um número percentual maior que 0 e menor que 100.");
                    RuleFor(c => c.DescontoBoletoCampoUsuario).Must(EValidoOCampoDeDescontoDoBoleto)
                        .WithMessage("O nome do campo de desconto é obrigatório.");
                });

                // The rule itself tests the stream's length, so with the flag on, a zero-length
                // invoice template fails.
                When(c => c.ImprimirModeloFaturaComBoleto, AdicionarRegraDeModeloDeFatura);

                When(c => c.AlterarBeneficiarioBoleto, () =>
                {
                    RuleFor(c => c.IdentificacaoBeneficiarioBoleto).NotEmpty().WithMessage("Identificação do Beneficiário do Boleto não pode ser vazia.");
                });

                When(c => c.UsarTagDestinatarioReciboPagador, () =>
                {
                    RuleFor(c => c.TagParaEnderecoDestinatario).NotEmpty().WithMessage("A tag de endereço de destinátario do boleto não pode ser vazia.");
                });

                // With online API registration on, the version must be filled and different from
                // "0". TipoAmbienteApi fails NotEmpty at its default zero. The last rule forbids
                // turning on automatic remittance generation at the same time.
                When(c => c.RegistrarBoletoOnlineApi, () =>
                {
                    RuleFor(c => c.VersaoApi).Must(EhVersaoApiValida).WithMessage("A versão da API não pode ser Zero [0] ");
                    RuleFor(c => c.TipoAmbienteApi).NotEmpty().WithMessage("O tipo de ambiente da API não ser Zero [0] ");
                    RuleFor(c => c.RegistrarBoletoOnlineApi).Must(EhValidoParaRegistrarBoletoPelaApiSemRemessa).WithMessage("O Contrato não pode estar marcado ao mesmo tempo as opções [Usar geração automática de Remessa pelo serviço] e [Registrar de boletos online via API] ");
                });

                When(c => c.IntegracaoVanApi, () =>
                {
                    RuleFor(c => c.VanApiCodigo).NotEmpty().WithMessage("A VAN para integração via API não foi informada ");
                });

                // Rules on the whole object compare the contract with stored data or with its own
                // collections instead of checking one property.
                RuleFor(c => c).Must(ValidaEmpresaQuandoExisteBoletosVinculadosNoContrato).WithMessage("Empresa não pode ser alterada existem boletos relacionados com o contrato.");

                RuleFor(c => c).Must(ExisteSomenteUmaAcaoGerada).WithMessage("Somente um tipo de remessa pode ser definido com o status Gerado");
            });

            // Each predicate returns true when the repository reports nothing linked to the code,
            // so removal is blocked as soon as any boleto, remittance or return references the
            // contract. This runs up to three repository queries.
            RuleSet("Remover", () =>
            {
                RuleFor(c => c.Codigo).Must(ExisteBoletosVinculadosNoContrato)
                    .WithMessage("Existem boletos relacionados com o contrato.");
                RuleFor(c => c.Codigo).Must(ExisteRemessasVinculadasNoContrato)
                    .WithMessage("Existem remessas relacionadas com o contrato.");
                RuleFor(c => c.Codigo).Must(ExisteRetornosVinculadosNoContrato)
                    .WithMessage("Existem retornos relacionados com o contrato.");
            });

            // This rule sits outside every named rule set, so FluentValidation places it in the
            // default set. It runs with default validation, not when a caller only asks for
            // "SALVAR", "Remover" or "CustodiaCheque".
            When(c => c.HabilitarWebHook, () =>
            {
                RuleFor(c => c.VersaoWebHook).Must(EhVersaoApiValida).WithMessage("A versão do WebHook não pode ser Zero [0] ");
            });

            // These rules read through ParametroCustodiaDeCheque, so they apply to contracts that
            // carry custody parameters.
            RuleSet("CustodiaCheque", () =>
            {
                RuleFor(c => c.ParametroCustodiaDeCheque.ContaContabilCustodia).NotEmpty().WithMessage(
                    "Conta Contábil custódia não configurada para o contrato.");
                RuleFor(c => c.ParametroCustodiaDeCheque.ContaContabilDespesaBancaria).NotEmpty().WithMessage(
                    "Conta Contábil despesas bancária não configurada para o contrato.");
            });
        }

        /// <summary>
        /// Passes for an empty list. Otherwise it picks the first of the three Pix-type modalities
        /// found among the licences, checking them in list order, and fails if any licence has a
        /// different modality. With licences Pix and LinkPagamentoPix, Pix is chosen first and
        /// LinkPagamentoPix is reported as not allowed.
        /// </summary>
        private bool SaoModalidadesLicencasValidas(ContratoBancario arg1, List<ContratoBancarioLicenca> licencas, PropertyValidatorContext contexto)
        {
            if (!licencas.Any())
                return true;

            var modalidadesExclusivas = new List<ModalidadeDeBoletoEnum>
            {
                ModalidadeDeBoletoEnum.Pix,
                ModalidadeDeBoletoEnum.LinkPagamentoPix,
                ModalidadeDeBoletoEnum.LinkPagamentoPixQrCode
            };

            // FirstOrDefault yields the enum's default value when no licence uses any of the three
            // modalities, and the next check treats that as "nothing exclusive present".
            var modalidadeExclusiva = modalidadesExclusivas
                .FirstOrDefault(modalidade => licencas.Any(x => x.ModalidadeEnum == modalidade));

            if (modalidadeExclusiva == default)
                return true;

            // Names are not deduplicated: two licences of the same non-allowed modality list its
            // description twice in the message.
            var modalidadesNaoPermitidas = licencas
                .Where(x => x.ModalidadeEnum != modalidadeExclusiva)
                .Select(x => x.ModalidadeEnum.GetDescription())
                .ToList();

            if (!modalidadesNaoPermitidas.Any())
                return true;

            var mensagem = $"Não permitido licença com modalidade [{modalidadeExclusiva.GetDescription()}] " +
                           $"junto com licença(s) de modalidade(s) [{string.Join(",", modalidadesNaoPermitidas)}], " +
                           $"no mesmo contrato";

            // The custom message replaces the rule's message source only on the failing path, so
            // the text names the exclusive modality and the ones that clash with it.
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new StaticStringSource(mensagem);
            return false;
        }

        /// <summary>
        /// Rules for ordinary bank contracts, registered only under the !EhOutrosRecebiveis
        /// condition. The first rules reject empty or default values, and the later ones tie the
        /// "Nosso Número" and accounting settings together.
        /// </summary>
        private void AdicionarRegrasDeContratoBancario()
        {
            RuleFor(c => c.Aceite)
             .NotEmpty()
             .WithMessage("O campo [Aceite] está inválido .");

            RuleFor(c => c.SimboloDaMoeda)
                .NotEmpty()
                .WithMessage("O campo [Moeda] está inválido .");

            RuleFor(c => c.EspecieDeDocumento)
                .NotEmpty()
                .WithMessage("O campo [Espécie de Documento] está inválido .");

            RuleFor(c => c.BoletoIdentificadoPor)
                .NotEmpty()
                .WithMessage("O campo [Identificar através de] está selecionado com uma opção invalida.");

            // The day count is required, and must be above zero, except when the protest type is
            // one of three types that need no days; for example, another type with 0 days fails.
            RuleFor(c => c.ProtestarEmDias).Must(EhValidoDiasParaProtestoNegativacao)
                .WithMessage("O campo [Dias para protesto / Negativação] não informado.");

            // For a bool, NotEmpty fails on false. This pair of conditions therefore makes
            // BancoGeraNossoNumero equal BancoEmiteBoleto: true when the bank issues, false when
            // the company does, because the second rule tests the negated value.
            When(c => c.BancoEmiteBoleto, () =>
            {
                RuleFor(c => c.BancoGeraNossoNumero).NotEmpty()
                    .WithMessage(
                        "Adição/Atualização não permitida para o contrato onde Banco Emite boleto e \"Nosso Número gerado pelo Banco\" \" estiver desmarcado\"");
            });

            When(c => !c.BancoEmiteBoleto, () =>
            {
                RuleFor(c => !c.BancoGeraNossoNumero).NotEmpty()
                    .WithMessage(
                        "Adição/Atualização não permitida para o contrato onde Empresa Emite boleto e \"Nosso Número gerado pelo Banco\" \" estiver marcado\"");
            });

            // When the bank generates the number, boletos must be identified by control number and
            // printing must wait for confirmation. AllValidators attaches the condition to every
            // validator in this chain.
            RuleFor(c => c).Must(EhValidoNossoNumero)
                .WithMessage("Adição/Atualização não permitida para o contrato com \"Nosso Número gerado pelo Banco\" quando a \"Identificação de Boletos\" for diferente de Número de Controle e flag de \"Só permitir imprimir/enviar após Confirmado\" estiver desmarcado\"")
                .When(c => c.BancoGeraNossoNumero ,ApplyConditionTo.AllValidators);

            RuleFor(c => c.LayoutDoBoleto).NotEmpty().WithMessage("O campo [Layout do Boleto] não pode ficar em branco.");
            RuleFor(c => c.LayoutDeRetorno).NotEmpty().WithMessage("O campo [Layout de Retorno] não pode ficar em branco.");
            RuleFor(c => c.DiretorioParaRemessa).NotEmpty().WithMessage("O campo [Directório de Remessa] não pode ficar em branco.");
            RuleFor(c => c.DiretorioParaRetorno).NotEmpty().WithMessage("O campo [Diretório de retorno] não pode ficar em branco.");
            RuleFor(c => c.NossoNumeroInicial).NotEmpty().WithMessage("O campo [Início Nosso Número] não pode ficar em branco.");
            RuleFor(c => c.NossoNumeroFinal).NotEmpty().WithMessage("O campo [Fim Nosso Número] não pode ficar em branco.");
            RuleFor(c => c.ProximoNossoNumero).NotEmpty().WithMessage("O campo [Próximo Nosso Número] não pode ficar em branco.");

            // The same predicate runs for both accounts, so a clash reports the same message
            // twice. Empty accounts also produce this message, unless the contract is imported.
            RuleFor(c => c.ContaContabil)
                .Must(EValidaAContaContabilEContaContabilDaBaixa)
                .WithMessage("A conta contábil do banco não pode ser a mesma da conta de baixa.");

            RuleFor(c => c.ContaContabilBaixa)
                .Must(EValidaAContaContabilEContaContabilDaBaixa)
                .WithMessage("A conta contábil do banco não pode ser a mesma da conta de baixa.");

            // Only checked when the contract has companies; an empty list skips the rule.
            When(c => c.Empresas.Any(), () =>
            {
                RuleFor(c => c.Empresas).Must(EhContaContabilBaixaValida)
                    .WithMessage("A conta contábil do banco não pode ser a mesma da conta de baixa para as empresas do contrato.");
            });
        }

        /// <summary>
        /// Rules for "Outros Recebíveis" contracts. They need an invoice template and turn off
        /// every automatic or online feature: remittance generation, return processing, API
        /// registration, webhook, VAN integration and print-after-confirmation.
        /// </summary>
        private void AdicionarRegrasDeOutrosRecebiveis()
        {
            RuleFor(c => c.ImprimirModeloFaturaComBoleto).Equal(true)
                .WithMessage("Contrato de Outros Recebíveis exige o modelo de fatura configurado.");
            RuleFor(c => c.GerarRemessaAutomatica).Equal(false)
                .WithMessage("Contrato de Outros Recebíveis não permite [Usar geração automática de Remessa pelo serviço].");
            RuleFor(c => c.ProcessarRetornoAutomatico).Equal(false)
                .WithMessage("Contrato de Outros Recebíveis não permite processamento automático de retorno.");
            RuleFor(c => c.RegistrarBoletoOnlineApi).Equal(false)
                .WithMessage("Contrato de Outros Recebíveis não permite [Registrar de boletos online via API].");
            RuleFor(c => c.HabilitarWebHook).Equal(false)
                .WithMessage("Contrato de Outros Recebíveis não permite WebHook.");
            RuleFor(c => c.IntegracaoVanApi).Equal(false)
                .WithMessage("Contrato de Outros Recebíveis não permite integração com VAN via API.");
            RuleFor(c => c.ImprimirBoletoSomenteAposConfirmado).Equal(false)
                .WithMessage("Contrato de Outros Recebíveis não permite [Só permitir imprimir/enviar após Confirmado].");

            // A blank payment method is not looked up here; the SALVAR rule on FormaDePagamento
            // already decides whether blank is allowed.
            When(c => !string.IsNullOrEmpty(c.FormaDePagamento), () =>
            {
                RuleFor(c => c.FormaDePagamento).Must(EhFormaDePagamentoDeTransferencia)
                    .WithMessage("Contrato de Outros Recebíveis exige forma de pagamento com meio Transferência.");
            });
        }

        /// <summary>
        /// Looks up the payment method by code in the database of the contract's local company. A
        /// missing company passes null for that database, and a method that is not found fails the
        /// check.
        /// </summary>
        private bool EhFormaDePagamentoDeTransferencia(ContratoBancario contrato, string codigoDaFormaDePagamento)
        {
            var formaDePagamento = _todasAsFormasDePagamento.ObterPor(codigoDaFormaDePagamento, contrato.EmpresaLocal?.BancoDeDados);
            return formaDePagamento?.MeioDePagamento == Dominio.FormasDePagamento.MeiosDaFormaDePagamento.Transferencia;
        }

        /// <summary>
        /// Returns true when automatic remittance generation is off. Otherwise it fails if any
        /// action has ProcessamentoAutomatico set and a status outside 1, 6, 12 and 15. Example:
        /// one such action with status 2 fails, and the message names that action and the
        /// description of status 2.
        /// </summary>
        private bool EhPermitidoProcessarAcoesDaRemessaAutomatico(ContratoBancario contratoBancario, bool gerarRemessaAutomatica, PropertyValidatorContext contexto)
        {
            if (!gerarRemessaAutomatica) return true;
            // The status codes are compared as plain ints with each action's Status.
            var listaStatusNaoPermiteProcessoAutomatico = new List<int>() { 1, 6, 12, 15 };
            var acoesComStatusPermitidos = contratoBancario.AcoesDaRemessa
                .Where(x => !listaStatusNaoPermiteProcessoAutomatico.Contains(x.Status) && x.ProcessamentoAutomatico)
                .ToList();

            // Despite the variable names, these lists hold the offending actions; grouping removes
            // repeated names and statuses from the message.
            var nomesOcorrenciasComStatusNaoPermitido = string.Join(", ", acoesComStatusPermitidos.GroupBy(x => x.OcorrrenciaNome).Select(x => x.Key?.Trim()));
            var listaStatusNaoPermitidos = acoesComStatusPermitidos.GroupBy(x => x.Status).Select(x =>((StatusDeBoletoEnum) x.Key).GetDescription()).ToList();
            var status = string.Join(", ", listaStatusNaoPermitidos.Select(x => x));
            // The message is set before the result is known, but FluentValidation shows it only
            // when the method returns false.
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new StaticStringSource(
                $"Processamento Automático não permitido para Ações da Remessa [{nomesOcorrenciasComStatusNaoPermitido}] com Status [{status}]!");

            return !acoesComStatusPermitidos.Any();
        }

        /// <summary>
        /// Same logic as EhPermitidoProcessarAcoesDaRemessaAutomatico, gated by online API
        /// registration and with status 6 missing from the list of statuses that pass.
        /// </summary>
        private bool EhPermitidoProcessarAcoesDaRemessaAutomaticoApi(ContratoBancario contratoBancario, bool registrarBoletoOnlineApi, PropertyValidatorContext contexto)
        {
            if (!registrarBoletoOnlineApi)
                return true;

            var listaStatusNaoPermiteProcessoAutomatico = new List<int>() { 1, 12, 15 };
            var acoesComStatusPermitidos = contratoBancario.AcoesDaRemessa
                .Where(x => !listaStatusNaoPermiteProcessoAutomatico.Contains(x.Status) && x.ProcessamentoAutomatico)
                .ToList();

            var nomesOcorrenciasComStatusNaoPermitido = string.Join(", ", acoesComStatusPermitidos.GroupBy(x => x.OcorrrenciaNome).Select(x => x.Key?.Trim()));
            var listaStatusNaoPermitidos = acoesComStatusPermitidos.GroupBy(x => x.Status).Select(x =>((StatusDeBoletoEnum)x.Key).GetDescription()).ToList();
            var status = string.Join(", ", listaStatusNaoPermitidos.Select(x => x));
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new StaticStringSource(
                $"Processamento Automático não permitido para Ações da Remessa [{nomesOcorrenciasComStatusNaoPermitido}] com Status [{status}]!");

            return !acoesComStatusPermitidos.Any();
        }

        /// <summary>
        /// The property value passed in is ignored; the check reads FormaDePagamento from the
        /// contract itself.
        /// </summary>
        private bool EhFormaDePagamentoValido(ContratoBancario contratoBancario, string arg2)
        {
            return !string.IsNullOrEmpty(contratoBancario.FormaDePagamento) || contratoBancario.ViaImportacao;
        }

        /// <summary>
        /// Fails when any company of the contract uses the contract's bank account as its write-off
        /// account, unless returns are not posted to accounting.
        /// </summary>
        private bool EhContaContabilBaixaValida(ContratoBancario contrato, List<ContratoBancarioEmpresa> empresas)
        {
            if (contrato.NaoContabilizarRetorno) return true;
            return contrato.Empresas.Count(x => x.ContaContabilParaBaixa == contrato.ContaContabil) <= 0;
        }

        /// <summary>
        /// Protest types that need no day count pass whatever the value is; every other type needs
        /// at least one day.
        /// </summary>
        private bool EhValidoDiasParaProtestoNegativacao(ContratoBancario contrato, int diasProtestoNegativacao)
        {
            var camposQueNaoForamPreenchidosPoremNaoSaoObrigatorios = new List<TipoProtestoNegativacaoEnum>()
            {
                TipoProtestoNegativacaoEnum.NaoProtestar,
                TipoProtestoNegativacaoEnum.OperarCarteiraSimples,
                TipoProtestoNegativacaoEnum.OperarCarteiraCaucionada
            };

            if (camposQueNaoForamPreenchidosPoremNaoSaoObrigatorios.Contains(contrato.TipoProtestoNegativacaoEnum))
                return true;

            return diasProtestoNegativacao > 0;
        }

        /// <summary>
        /// Both conditions must hold: identification by control number and print-after-confirmation
        /// set.
        /// </summary>
        private bool EhValidoNossoNumero(ContratoBancario contrato)
        {
            return contrato.BoletoIdentificadoPor == (int)BoletoIdentificadoPorEnum.NumeroDeControle && contrato.ImprimirBoletoSomenteAposConfirmado;
        }

        /// <summary>
        /// Loads the stored contract by code. A new contract (not found) or an unchanged company
        /// passes. A changed company passes only when no boleto is linked, which
        /// ExisteBoletosVinculadosNoContrato reports as true.
        /// </summary>
        private bool ValidaEmpresaQuandoExisteBoletosVinculadosNoContrato(ContratoBancario contrato)
        {
            var contratoDoBanco = _todosOsContratoBancario.ObterPor(contrato.Codigo);

            if (contratoDoBanco != null && contratoDoBanco.EmpresaId != contrato.EmpresaId)
                return ExisteBoletosVinculadosNoContrato(contrato.Codigo);

            return true;
        }

        /// <summary>
        /// Passes only when the two flags differ. Inside the API rule block
        /// RegistrarBoletoOnlineApi is true, so it fails exactly when GerarRemessaAutomatica is
        /// also true.
        /// </summary>
        private bool EhValidoParaRegistrarBoletoPelaApiSemRemessa(ContratoBancario contrato, bool registroOnlineBoleto)
        {
            return !(contrato.RegistrarBoletoOnlineApi == contrato.GerarRemessaAutomatica);
        }

        /// <summary>
        /// Shared by the API version and the webhook version. The value must be non-blank after
        /// trimming and must not equal "0".
        /// </summary>
        private bool EhVersaoApiValida(string versaoApi)
        {
            return !string.IsNullOrEmpty(versaoApi?.Trim()) && versaoApi != "0";
        }

        /// <summary>
        /// When the daily anticipation flag is off, the combo values are not checked.
        /// </summary>
        private bool EValidoDescontoPorDiaDeAntecipacao(ContratoBancario contratoBancario, bool descontoPorDiaAntecipacao)
        {
            if (!descontoPorDiaAntecipacao) return true;
            return contratoBancario.ComboDescontoAvancado1 == 0 && contratoBancario.ComboDescontoAvancado3 == 0;
        }

        /// <summary>
        /// These three methods return true when the repository reports no linked record, so they
        /// read as "is free to remove".
        /// </summary>
        private bool ExisteRetornosVinculadosNoContrato(int contratoCodigo)
        {
            return !_todosOsRetornosDeCobranca.ExisteRetornoComContrato(contratoCodigo);
        }

        private bool ExisteRemessasVinculadasNoContrato(int contratoCodigo)
        {
            return !_todasAsRemessaDeCobranca.ExisteRemessaComContrato(contratoCodigo);
        }

        private bool ExisteBoletosVinculadosNoContrato(int contratoCodigo)
        {
            return !_todosOsBoletosDeCobranca.ExisteBoletoComContrato(contratoCodigo);
        }

        /// <summary>
        /// The three slot methods differ only in which combo value they cast to the discount type.
        /// </summary>
        private bool EValidoCampoDeUsuarioParaDecontoAvancado1(ContratoBancario contrato, string campoDeDesconto)
        {
            return ValidaCampoDeUsuario((TipoDeDescontoAvancadoEnum)contrato.ComboDescontoAvancado1, campoDeDesconto);
        }

        /// <summary>
        /// Maps the discount type to the table or tables where the user field must exist for the
        /// logged company; some types accept either of two tables. Types outside the switch fall
        /// through and pass.
        /// </summary>
        private bool ValidaCampoDeUsuario(TipoDeDescontoAvancadoEnum tipoDeDescontoAvancadoEnum, string campoDeDesconto)
        {
            switch (tipoDeDescontoAvancadoEnum)
            {
                case TipoDeDescontoAvancadoEnum.NotaFiscalSaidaEntrega:
                    return _todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, "INV6", campoDeDesconto) ||
                           _todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, "JDT1", campoDeDesconto);
                case TipoDeDescontoAvancadoEnum.CampoDeUsuarioParcela:
                    return _todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, "INV6", campoDeDesconto);
                case TipoDeDescontoAvancadoEnum.CampoDeUsuarioCabecalhoDocumento:
                    return _todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, "OINV", campoDeDesconto) ||
                           _todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, "JDT1", campoDeDesconto);
                case TipoDeDescontoAvancadoEnum.CampoDeUsuarioCabecalhoDoLcm:
                    return _todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, "OINV", campoDeDesconto) ||
                           _todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, "OJDT", campoDeDesconto);
            }

            return true;
        }

        private bool EValidoCampoDeUsuarioParaDecontoAvancado2(ContratoBancario contrato, string campoDeDesconto)
        {
            return ValidaCampoDeUsuario((TipoDeDescontoAvancadoEnum)contrato.ComboDescontoAvancado2, campoDeDesconto);
        }

        private bool EValidoCampoDeUsuarioParaDecontoAvancado3(ContratoBancario contrato, string campoDeDesconto)
        {
            return ValidaCampoDeUsuario((TipoDeDescontoAvancadoEnum)contrato.ComboDescontoAvancado3, campoDeDesconto);
        }

        /// <summary>
        /// Zero days is accepted; only negative values fail.
        /// </summary>
        private static bool EValidoDiasParaDescontoAvancado(int diasParaVencimento)
        {
            return diasParaVencimento >= 0;
        }

        /// <summary>
        /// Counts licences with the Descontado modality; one is enough.
        /// </summary>
        private static bool TemLicencaDescontada(ContratoBancario contrato)
        {
            return contrato.Licencas.Count(l => l.ModalidadeEnum == ModalidadeDeBoletoEnum.Descontado) > 0;
        }

        /// <summary>
        /// The field is required only for the header and parcel percentage modalities. For them,
        /// the field must exist in the table that ObterTabelaParaCampoDeUsuario returns, OINV or
        /// INV6 respectively.
        /// </summary>
        private bool EValidoOCampoDeDescontoDoBoleto(ContratoBancario contrato, string campoDeDesconto)
        {
            var modalidadesQueDevemConterCampoDesconto = new List<ModalidadeDeDescontoEnum>
            {
                ModalidadeDeDescontoEnum.PercentualCabecalhoDoDocumento,
                ModalidadeDeDescontoEnum.PercentualNaParcelaDoDocumento
            };

            if (!modalidadesQueDevemConterCampoDesconto.Contains(contrato.ModalidadeDeDescontoEnum))
                return true;

            var tabela = ObterTabelaParaCampoDeUsuario(contrato.ModalidadeDeDescontoEnum);
            return _todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, tabela, campoDeDesconto);
        }

        /// <summary>
        /// Maps four discount modalities to table names; any other modality yields an empty string.
        /// </summary>
        private static string ObterTabelaParaCampoDeUsuario(ModalidadeDeDescontoEnum contratoModalidadeDeDescontoEnum)
        {
            switch (contratoModalidadeDeDescontoEnum)
            {
                case ModalidadeDeDescontoEnum.PercentualCabecalhoDoDocumento:
                    return "OINV";
                case ModalidadeDeDescontoEnum.PercentualNaParcelaDoDocumento:
                    return "INV6";
                case ModalidadeDeDescontoEnum.PercentualNaCondicaoDePagamento:
                    return "OCTG";
                case ModalidadeDeDescontoEnum.PercentualNoParceiro:
                    return "OCRD";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Applies only to PercentualFixo and accepts values above 0 up to and including 100; 0 or
        /// 100.01 fails.
        /// </summary>
        private static bool EValidoOPercentualDeDescontoDoBoleto(ContratoBancario contrato, decimal arg2)
        {
            if (contrato.ModalidadeDeDescontoEnum != ModalidadeDeDescontoEnum.PercentualFixo)
                return true;

            return contrato.DescontoBoletoPercentual > 0 && contrato.DescontoBoletoPercentual <= 100;
        }

        /// <summary>
        /// Ignores the value passed in and checks all five cost-centre properties together.
        /// </summary>
        private bool EValidoOCentroDeCusto(ContratoBancario contrato, string arg2)
        {
            return !string.IsNullOrEmpty(contrato.CentroDeLucro) ||
                   !string.IsNullOrEmpty(contrato.CentroDeLucro2) ||
                   !string.IsNullOrEmpty(contrato.CentroDeLucro3) ||
                   !string.IsNullOrEmpty(contrato.CentroDeLucro4) ||
                   !string.IsNullOrEmpty(contrato.CentroDeLucro5);
        }

        /// <summary>
        /// Accounts are required unless the contract is imported. When returns are not posted to
        /// accounting, equal accounts are allowed. Otherwise they must differ: "1.1" and "1.1"
        /// fail. With ViaImportacao set, two null accounts get past the first two checks but fail
        /// the last comparison, because null equals null.
        /// </summary>
        private bool EValidaAContaContabilEContaContabilDaBaixa(ContratoBancario contrato, string arg2)
        {
            if (string.IsNullOrEmpty(contrato.ContaContabil) && !contrato.ViaImportacao) return false;
            if (string.IsNullOrEmpty(contrato.ContaContabilBaixa) && !contrato.ViaImportacao) return false;
            if (contrato.NaoContabilizarRetorno) return true;
            return contrato.ContaContabil != contrato.ContaContabilBaixa;
        }

        /// <summary>
        /// Non-parcel due-date sources return early. For the parcel source, the result depends only
        /// on whether NomeCampoJurosParcela is filled.
        /// </summary>
        private static bool EValidoCampoDeUsuarioDaParcelaParaJurosDoBoleto(ContratoBancario contratoBancario, bool arg2)
        {
            if (contratoBancario.ModoOrigemVencimentoEnum != OrigemDeVencimentoDoBoletoEnum.CampoDeUsuarioDaParcela)
                return true;

            return contratoBancario.ModoOrigemVencimentoEnum != OrigemDeVencimentoDoBoletoEnum.CampoDeUsuarioDaParcela || !string.IsNullOrEmpty(contratoBancario.NomeCampoJurosParcela);
        }

        /// <summary>
        /// Zero or one action with the Gerado status passes; two or more fail.
        /// </summary>
        private bool ExisteSomenteUmaAcaoGerada(ContratoBancario contratoBancario)
        {
            return contratoBancario.AcoesDaRemessa.Count(x => x.Status == (int)StatusDeBoletoEnum.Gerado) <= 1;
        }

        /// <summary>
        /// The rule's value is the bool "template length &gt; 0", and NotEmpty fails on false, so
        /// an empty template stream is rejected.
        /// </summary>
        private void AdicionarRegraDeModeloDeFatura()
        {
            RuleFor(c => c.RelatorioModeloFaturaStream.Length > 0)
                .NotEmpty()
                .WithMessage("Não é possível imprimir modelo de fatura junto com boleto sem configurar o layout da fatura");
        }
    }
}
