/*
 * Builds the bank-contract DTO that the contract screen edits, and adds four POST endpoints that
 * the screen calls while editing: boleto fields for the history template, a test render of that
 * template, a preview of the next remittance file name and the bank license lookup. Each endpoint
 * resolves its services from `_service` on every call and first checks full permission on the
 * contract security area. Each one turns any exception into a 409 Conflict whose body carries the
 * exception message. `ObterExemploDeNomeDeArquivoDeRemessa` is used both when the DTO is built and
 * by the preview endpoint, so the two file names shown for the same name and sequence come out the
 * same.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.ContratosCobranca;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Templates;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.ContratosCobranca
{
    public partial class ContratoCobrancaController : AppController
    {
        /// <summary>
        /// Maps a contract entity onto the flat DTO, field by field. When duplicating, the entity
        /// passed in is mapped as it is. Otherwise the contract is read again from the contract
        /// service by its code, so the DTO reflects stored data rather than whatever the caller
        /// held.
        /// </summary>
        private ContratoBancarioDto ObterNovoContrato(ContratoBancario? contratoBancario, bool ehDuplicar = false)
        {
            // A null contract yields a DTO with only the defaults its own class sets, so no
            // service is touched for a new, blank contract.
            if (contratoBancario == null)
                return new ContratoBancarioDto();

            // GetRequiredService throws when the service is not registered, and that exception
            // goes back to whichever caller invoked this helper.
            var servicoDeContratoBancario = _service!.GetRequiredService<IServicoDeContratoBancario>();
            // With `ehDuplicar` the in-memory object is used, so values set on a copy that has not
            // been saved yet are kept. The normal path reloads by `Codigo`, passing two true flags
            // to `ObterPor`.
            var contrato = ehDuplicar ? contratoBancario : servicoDeContratoBancario.ObterPor(contratoBancario.Codigo, true, true);
            var empresas = contrato.Empresas;
            // The display text is written onto the same list objects that are later handed to the
            // DTO as `ContratoBancarioEmpresa`. For example, code 12 and name "Matriz" gives "12 -
            // Matriz".
            empresas.ForEach(x => {
                x.EmpresaDescricao = $"{x.EmpresaCodigo} - {x.EmpresaNome}";
            });
            // Keeps only the text before the first space, so a date followed by a time keeps just
            // the date part, and a value with no space is kept whole. An empty string stays empty,
            // because Split returns one empty element, so only a null value reaches the fallback
            // below.
            var dataInativacao = contrato.DataInativacao?.Split(' ')[0];
            // Most properties copy across unchanged. Several are turned into text with
            // `ToString()` for the DTO, and the inactivation date falls back to the server's
            // current local date as yyyy-MM-dd. `NomeDoProximoArquivoDeRemessa` is derived here
            // from the stored file name and remittance sequence.
            var contratoBancarioDto = new ContratoBancarioDto{
            Codigo = contrato.Codigo,
            Inativo = contrato.Inativo,
            Data = contrato.Data,
            Descricao = contrato.Descricao,
            DataInativacao = dataInativacao ?? DateTime.Now.ToString("yyyy-MM-dd"),
            ModalidadeId = contrato.ModalidadeId,
            BancoDescricao = contrato.BancoDescricao,
            BancoNumero = contrato.BancoNumero,
            BancoId = contrato.BancoId,
            Agencia = contrato.Agencia,
            Conta = contrato.Conta,
            Convenio = contrato.Convenio,
            OutrasInformacoes1 = contrato.OutrasInformacoes1,
            OutrasInformacoes2 = contrato.OutrasInformacoes2,
            OutrasInformacoes3 = contrato.OutrasInformacoes3,
            ChavePix = contrato.ChavePix,
            TipoChavePix = contrato.TipoChavePix,
            SacadorAvalista = contrato.SacadorAvalista,
            SacadorAvalistaCnpjCpf = contrato.SacadorAvalistaCnpjCpf,

            BancoGeraNossoNumero = contrato.BancoGeraNossoNumero,
            NossoNumeroInicial = contrato.NossoNumeroInicial,
            NossoNumeroFinal = contrato.NossoNumeroFinal,
            ProximoNossoNumero = contrato.ProximoNossoNumero,

            LocalDoPagamento = contrato.LocalDoPagamento,
            AlterarBeneficiarioBoleto = contrato.AlterarBeneficiarioBoleto,
            IdentificacaoBeneficiarioBoleto = contrato.IdentificacaoBeneficiarioBoleto,
            Licencas = contrato.Licencas,
            OrigemDaLicencaEnum = contrato.OrigemDaLicencaEnum,
            EmpresaLocal = contrato.EmpresaLocal,
            ContratoBancarioEmpresa = empresas,
            EmpresaId = contrato.EmpresaId,
            EmpresaNome = contrato.EmpresaNome,
            LayoutDoBoleto = contrato.LayoutDoBoleto,
            Demonstrativo = contrato.Demonstrativo,
            BancoEmiteBoleto = contrato.BancoEmiteBoleto,
            BancoEnviaBoletoPorEmail = contrato.BancoEnviaBoletoPorEmail,
            InstrucoesParaBoleto = contrato.InstrucoesParaBoleto,
            ImprimirModeloFaturaComBoleto = contrato.ImprimirModeloFaturaComBoleto,
            DiasMinimoParaVencimento = contrato.DiasMinimoParaVencimento,
            Aceite = contrato.Aceite,
            SimboloDaMoeda = contrato.SimboloDaMoeda,
            EspecieDeDocumento = contrato.EspecieDeDocumento,
            BoletoIdentificadoPor = contrato.BoletoIdentificadoPor,
            MultaEmPercentual = contrato.MultaEmPercentual,
            UsarTaxaJurosMensal = contrato.UsarTaxaJurosMensal,
            CodigoDaMulta = contrato.CodigoDaMulta,
            Multa = contrato.Multa,
            AplicarMultaAposDiaDoVencimento = contrato.AplicarMultaAposDiaDoVencimento,
            Juros = contrato.Juros,
            AplicarJurosAposDiaDoVencimento = contrato.AplicarJurosAposDiaDoVencimento,
            TipoProtestoNegativacao = contrato.TipoProtestoNegativacao.ToString(),
            ProtestarEmDias = contrato.ProtestarEmDias,
            MensagemDeMulta = contrato.MensagemDeMulta,
            MensagemDeJuros = contrato.MensagemDeJuros,
            MensagemDeProtesto = contrato.MensagemDeProtesto,
            InformarCodigoDeInstrucao1 = contrato.InformarCodigoDeInstrucao1,
            CodigoDeInstrucao1 = contrato.CodigoDeInstrucao1,
            InformarCodigoDeInstrucao2 = contrato.InformarCodigoDeInstrucao2,
            CodigoDeInstrucao2 = contrato.CodigoDeInstrucao2,
            CodigoDeBaixaERetorno = contrato.CodigoDeBaixaERetorno.ToString(),
            DiasParaBaixaOuDevolucao = contrato.DiasParaBaixaOuDevolucao,
            DiaLimitePagamento = contrato.DiaLimitePagamento,
            OrigemNrDocumento = contrato.OrigemNrDocumento,
            ExibirPercentualDeJurosEMultaNoBoleto = contrato.ExibirPercentualDeJurosEMultaNoBoleto,
            VerificaSeClienteTemCredito = contrato.VerificaSeClienteTemCredito,
            CopiarObservacaoDaNotaParaBoleto = contrato.CopiarObservacaoDaNotaParaBoleto,
            ImprimirNumeroNotaCorpoBoleto = contrato.ImprimirNumeroNotaCorpoBoleto,
            PermtirGerarBoletoEmMoedaExtrangeira = contrato.PermtirGerarBoletoEmMoedaExtrangeira,
            ImprimirBoletoSomenteAposConfirmado = contrato.ImprimirBoletoSomenteAposConfirmado,
            AgruparBoletoGeracaoAutomaticaParceiroEVencimento = contrato.AgruparBoletoGeracaoAutomaticaParceiroEVencimento,
            NaoGerarBoletoParceiroTemCreditoFilial = contrato.NaoGerarBoletoParceiroTemCreditoFilial,
            GravarQueryNfseNoBoleto = contrato.GravarQueryNfseNoBoleto,
            UsarDadoFiscalFilialNotaNoBoleto = contrato.UsarDadoFiscalFilialNotaNoBoleto,
            GerarQrCodePix = contrato.GerarQrCodePix,
            AtualizarBoletoVencidoJuroMulta = contrato.AtualizarBoletoVencidoJuroMulta,
            ConsiderarMultaJurosDoDocumento = contrato.ConsiderarMultaJurosDoDocumento,
            DescontoAtivadoParaBoleto = contrato.DescontoAtivadoParaBoleto,
            ModalidadeDescontoId = contrato.ModalidadeDescontoId.ToString(),
            DescontoBoletoPercentual = contrato.DescontoBoletoPercentual,
            DescontoBoletoCampoUsuario = contrato.DescontoBoletoCampoUsuario,
            JurosBoletoAtivado = contrato.JurosBoletoAtivado,
            OrigemDeJurosEMultasId = contrato.OrigemDeJurosEMultasId.ToString(),
            CampoJurosMultaBoleto = contrato.CampoJurosMultaBoleto,
            CampoJurosMoraBoleto = contrato.CampoJurosMoraBoleto,
            ModoOrigemVencimento = contrato.ModoOrigemVencimento.ToString(),
            NomeCampoJurosParcela = contrato.NomeCampoJurosParcela,
            UsarDataVencimentoDaParcelaSeCampoDeUsuarioForNulo = contrato.UsarDataVencimentoDaParcelaSeCampoDeUsuarioForNulo,
            HabilitarDescontoAvancado = contrato.HabilitarDescontoAvancado,
            DescontoPorDiaDeAntecipacao = contrato.DescontoPorDiaDeAntecipacao,
            DescontoAvancado1DiasVencimento = contrato.DescontoAvancado1DiasVencimento,
            ComboDescontoAvancado1 = contrato.ComboDescontoAvancado1.ToString(),
            DescontoAvancado1Percentual = contrato.DescontoAvancado1Percentual,
            DescontoAvancado1CampoDeUsuario = contrato.DescontoAvancado1CampoDeUsuario,
            DescontoAvancado2DiasVencimento = contrato.DescontoAvancado2DiasVencimento,
            ComboDescontoAvancado2 = contrato.ComboDescontoAvancado2.ToString(),
            DescontoAvancado2Percentual = contrato.DescontoAvancado2Percentual,
            DescontoAvancado2CampoDeUsuario = contrato.DescontoAvancado2CampoDeUsuario,
            DescontoAvancado3DiasVencimento = contrato.DescontoAvancado3DiasVencimento,
            ComboDescontoAvancado3 = contrato.ComboDescontoAvancado3.ToString(),
            DescontoAvancado3Percentual = contrato.DescontoAvancado3Percentual,
            DescontoAvancado3CampoDeUsuario = contrato.DescontoAvancado3CampoDeUsuario,
            
            UsarImagemBancoCustomizada = contrato.UsarImagemBancoCustomizada,
            DiretorioLogomarcaEmpresa = contrato.DiretorioLogomarcaEmpresa,
            DiretorioImagemCampanha = contrato.DiretorioImagemCampanha,
            ImagemCampanhaLargura = contrato.ImagemCampanhaLargura,
            ImagemCampanhaAltura = contrato.ImagemCampanhaAltura,
            GerarRemessaAutomatica = contrato.GerarRemessaAutomatica,
            LayoutDeRemessa = contrato.LayoutDeRemessa,
            SequenciaDeRemessa = contrato.SequenciaDeRemessa,
            DiretorioParaRemessa = contrato.DiretorioParaRemessa,
            NomeDoArquivoDeRemessa = contrato.NomeDoArquivoDeRemessa,
            NomeDoProximoArquivoDeRemessa = ObterExemploDeNomeDeArquivoDeRemessa(contrato.NomeDoArquivoDeRemessa, contrato.SequenciaDeRemessa),
            DiretorioParaRetorno = contrato.DiretorioParaRetorno,
            LayoutDeRetorno = contrato.LayoutDeRetorno,
            AtualizarLinhaDigitavelNoRetorno = contrato.AtualizarLinhaDigitavelNoRetorno,
            ProcessarRetornoAutomatico = contrato.ProcessarRetornoAutomatico,
            FiltroIdentificarArquivoRetorno = contrato.FiltroIdentificarArquivoRetorno,
            ConfigTelefoneNoParceiro = contrato.ConfigTelefoneNoParceiro,
            ComportamentoDaParcelaFechada = contrato.ComportamentoDaParcelaFechada,
            ValidarDiferencaValorRetornoBoleto = contrato.ValidarDiferencaValorRetornoBoleto,
            GerarArquivoCsvEmailClienteRemessa = contrato.GerarArquivoCsvEmailClienteRemessa,
            CedenteArquivoDiferenteBoleto = contrato.CedenteArquivoDiferenteBoleto,
            AgenciaCedenteRemessa = contrato.AgenciaCedenteRemessa,
            ContaCedenteRemessa = contrato.ContaCedenteRemessa,
            GerarRegistroNotaFiscalNaRemessa = contrato.GerarRegistroNotaFiscalNaRemessa,
            ExecutarValidacaoRemessa = contrato.ExecutarValidacaoRemessa,
            BuscarIdentificacaoClienteNoBancoNoDocumento = contrato.BuscarIdentificacaoClienteNoBancoNoDocumento,
            
            IntegracaoVanApi = contrato.IntegracaoVanApi,
            BuscarArquivoRetornoPorNomeConfigurado = contrato.BuscarArquivoRetornoPorNomeConfigurado,
            TemplateNomeArquivoRetornoVan = contrato.TemplateNomeArquivoRetornoVan,
            VanApiNaoSalvarArquivoRemessaDiretorio = contrato.VanApiNaoSalvarArquivoRemessaDiretorio,
            NaoValidarArquivoImportadoOutroContrato = contrato.NaoValidarArquivoImportadoOutroContrato,
            VanApiCodigo = contrato.VanApiCodigo,
            
            RegistrarBoletoOnlineApi = contrato.RegistrarBoletoOnlineApi,
            VersaoApi = contrato.VersaoApi,
            TipoAmbienteApi = contrato.TipoAmbienteApi,
            ChaveAutenticacao1Api = contrato.ChaveAutenticacao1Api,
            ChaveAutenticacao2Api = contrato.ChaveAutenticacao2Api,
            ChaveAutenticacao3Api = contrato.ChaveAutenticacao3Api,
            UrlTokenApi = contrato.UrlTokenApi,
            UrlRegistroBoletoApi = contrato.UrlRegistroBoletoApi,
            TokenApi = contrato.TokenApi,
            ValidadeTokenApi = contrato.ValidadeTokenApi,
            CertificadoApi = contrato.CertificadoApi,

            HabilitarWebHook = contrato.HabilitarWebHook,
            VersaoWebHook = contrato.VersaoWebHook,

            FormaDePagamento = contrato.FormaDePagamento,
            FormaDePagamentoNome = contrato.FormaDePagamentoNome,
            Projeto = contrato.Projeto,
            ProjetoNome = contrato.ProjetoNome,

            ContaContabil = contrato.ContaContabil,
            ContaContabilNome = contrato.ContaContabilNome,
            ContaContabilDespesa = contrato.ContaContabilDespesa,
            ContaContabilDespesaNome = contrato.ContaContabilDespesaNome,
            ContaContabilBaixaCartorio = contrato.ContaContabilBaixaCartorio,
            ContaContabilBaixaCartorioNome = contrato.ContaContabilBaixaCartorioNome,
            CreditarCustaComCartorio = contrato.CreditarCustaComCartorio,
            ContaContabilBaixa = contrato.ContaContabilBaixa,
            ContaContabilBaixaNome = contrato.ContaContabilBaixaNome,
            ContaContabilDesconto = contrato.ContaContabilDesconto,
            ContaContabilDescontoNome = contrato.ContaContabilDescontoNome,
            ContaContabilJuros = contrato.ContaContabilJuros,
            ContaContabilJurosNome = contrato.ContaContabilJurosNome,
            ContaContabilIof = contrato.ContaContabilIof,
            ContaContabilIofNome = contrato.ContaContabilIofNome,
            ContaContabilMultaJuros = contrato.ContaContabilMultaJuros,
            ContaContabilMultaJurosNome = contrato.ContaContabilMultaJurosNome,
            ContaContabilDescontoPadrao = contrato.ContaContabilDescontoPadrao,
            ContaContabilDescontoPadraoNome = contrato.ContaContabilDescontoPadraoNome,
            TipoDataBaixaRetorno = contrato.TipoDataBaixaRetorno,
            NaoContabilizarRetorno = contrato.NaoContabilizarRetorno,
            ContabilizarPelaContaBancariaDoRetorno = contrato.ContabilizarPelaContaBancariaDoRetorno,
            PermitirInformarDebitoDaContaDoBanco = contrato.PermitirInformarDebitoDaContaDoBanco,
            NaoContabilizarTarifaBancaria = contrato.NaoContabilizarTarifaBancaria,
            NaoProcessarOcorrenciaDeBaixaSemPagamento = contrato.NaoProcessarOcorrenciaDeBaixaSemPagamento,
            NaoContabilizarDescontoNoRetorno = contrato.NaoContabilizarDescontoNoRetorno,
            NaoProcessarLancamentoContabilSemValor = contrato.NaoProcessarLancamentoContabilSemValor,
            ConsiderarComoPagoDocumentoBaixaPagoComCheque = contrato.ConsiderarComoPagoDocumentoBaixaPagoComCheque,
            PermitirDefinirDataCreditoNoRetorno = contrato.PermitirDefinirDataCreditoNoRetorno,
            SomarTarifaBancariaValorDoCredito = contrato.SomarTarifaBancariaValorDoCredito,
            BaixarCrNaContaDoRetorno = contrato.BaixarCrNaContaDoRetorno,
            NaoContabilizarAbatimentoNoRetorno = contrato.NaoContabilizarAbatimentoNoRetorno,
            NaoConsiderarConfiguracaoMoedas = contrato.NaoConsiderarConfiguracaoMoedas,
            ItemDeFormularioPadrao = contrato.ItemDeFormularioPadrao,
            HabilitaCentroDeCusto = contrato.HabilitaCentroDeCusto,
            CentroDeLucro = contrato.CentroDeLucro,
            CentroDeLucro2 = contrato.CentroDeLucro2,
            CentroDeLucro3 = contrato.CentroDeLucro3,
            CentroDeLucro4 = contrato.CentroDeLucro4,
            CentroDeLucro5 = contrato.CentroDeLucro5,
            PermiteAlterarCentroDeCustoDocumentoRetorno = contrato.PermiteAlterarCentroDeCustoDocumentoRetorno,
            HabilitaCentroDeCustoNoLocamentoContabil = contrato.HabilitaCentroDeCustoNoLocamentoContabil,
            AtualizaLancamentoContabilDoTipoReceira = contrato.AtualizaLancamentoContabilDoTipoReceira,
            AtualizaLancamentoContabilDoTipoDespesa = contrato.AtualizaLancamentoContabilDoTipoDespesa,
            CampoCustomizados = contrato.CampoCustomizados,
            UtilizarRateioCreditoEntreFilial = contrato.UtilizarRateioCreditoEntreFilial,
            ObservacaoDoDiario = contrato.ObservacaoDoDiario,
            ContratoBancarioParametrosApi = contrato.ParametrosApi,
            ContratoBancarioBandeirasCartao = contrato.BandeirasCartao,
            AcoesDaRemessa = contrato.AcoesDaRemessa,
            ParametroCustodiaDeCheque = contrato.ParametroCustodiaDeCheque,
            IdentificacoesClienteNoBanco = contrato.IdentificacoesClienteNoBanco,
            CodigoItemAdiantamentoParaCliente = contrato.CodigoItemAdiantamentoParaCliente,
            ItemAdiantamentoParaClienteDescricao = contrato.ItemAdiantamentoParaClienteDescricao,
            };
            // The DTO is returned with its company list already carrying the combined code and
            // name descriptions.
            return contratoBancarioDto;
        }

        /// <summary>
        /// Gives the history editor the list of boleto fields it can offer, as code and description
        /// pairs for a combo. It also returns the contract's `Data` so the client can keep track of
        /// the modification timestamp.
        /// </summary>
        [Route("obterParametrosDoHistorico")]
        [HttpPost]
        public IActionResult ObterParametrosDoHistorico([FromBody] ContratoBancarioDto? contratoBancarioDto)
        {
            // Every failure below, including validation messages and null dereferences, is caught
            // and becomes a 409 response with the exception text.
            try
            {
                // The permission service is stored in the shared `_permissao` field and asked for
                // full permission on the contract area before any data is read.
                _permissao = (IPermissao?)_service!.GetService(typeof(IPermissao));
                _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa, true);
                var servicoDeEmpresaLocal = (IServicoDeEmpresaLocal?)_service!.GetService(typeof(IServicoDeEmpresaLocal));
                var servicoDeBoletoDeCobranca = (IServicoDeBoletoDeCobranca?)_service!.GetService(typeof(IServicoDeBoletoDeCobranca));
                // The body must carry at least one contract in `ContratosBancario`. A null body
                // makes the dereference throw, and the catch turns that into a 409 as well.
                if (contratoBancarioDto!.ContratosBancario == null || !contratoBancarioDto.ContratosBancario.Any())
                    throw new Exception("Não foi possivel localizar o contrato bancário");
                // Only the first contract in the list is considered, and any other entries are
                // ignored.
                var contratoBancario = contratoBancarioDto.ContratosBancario.FirstOrDefault()!;
                // A company must be given, either as an attached `EmpresaLocal` or as a nonzero
                // `EmpresaId`. The request is rejected only when both are missing.
                if ((contratoBancario?.EmpresaLocal == null) && (contratoBancario?.EmpresaId == 0))
                    throw new Exception("Por favor selecione a empresa");

                // The field list does not depend on the chosen contract or company:
                // `ObterCamposDoBoleto` is called with null and true. Its key and value pairs map
                // to `Codigo` and `Descricao`.
                var campos = servicoDeBoletoDeCobranca!.ObterCamposDoBoleto(null, true).Select(x => new DadosParaCombo { Codigo = x.Key, Descricao = x.Value }).ToList();
                // The anonymous object is serialized with the two property names shown, which the
                // client reads.
                return Ok(new { campos, dataHoraAlteracao = contratoBancario?.Data });
            }
            catch (Exception erro)
            {
                // The message text becomes the response body under `message`, so the client shows
                // the same text for validation failures and runtime errors.
                return Conflict(new { message = erro.Message });
            }
        }

        /// <summary>
        /// Renders the history text typed in the body against the field values of a test boleto, so
        /// the user can preview the result before saving.
        /// </summary>
        [Route("testarHistoricoDemonstrativo")]
        [HttpPost]
        public IActionResult TestarHistoricoDemonstrativo([FromBody] ContratoBancarioDto? contratoBancarioDto)
        {
            try
            {
                // Same permission gate as the other endpoints, run before any service is used.
                _permissao = (IPermissao?)_service!.GetService(typeof(IPermissao));
                _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa, true);
                var servicoDeBoletoDeCobranca = (IServicoDeBoletoDeCobranca?)_service!.GetService(typeof(IServicoDeBoletoDeCobranca));
                var servicoDeEmpresaLocal = (IServicoDeEmpresaLocal?)_service!.GetService(typeof(IServicoDeEmpresaLocal));
                var templates = (ITodasAsTemplateDeString?)_service!.GetService(typeof(ITodasAsTemplateDeString));

                // There is no emptiness check here. An empty list makes `FirstOrDefault` return
                // null, the dereference on the next line throws, and the caller receives a 409
                // with the runtime's message.
                var contratoBancario = contratoBancarioDto!.ContratosBancario.FirstOrDefault();
                // An attached `EmpresaLocal` wins. Only when it is null is the company looked up
                // by `EmpresaId`.
                var empresa = contratoBancario!.EmpresaLocal ?? servicoDeEmpresaLocal!.ObterPor(contratoBancario!.EmpresaId);
                // The test boleto is built for the resolved company, so company-specific values
                // appear in the preview.
                var boletoFake = servicoDeBoletoDeCobranca!.ObterBoletoParaTeste(empresa);
                // Collects field names with their values from the test boleto, which the template
                // step uses to replace the placeholders in the text.
                var camposDoBoleto = servicoDeBoletoDeCobranca!.ObterCamposDoBoletoEValor(boletoFake, null, true);
                var texto = contratoBancarioDto.Historico;
                // The template service receives the field values and the user's text and returns
                // the text with the values filled in.
                var templateAlterado = templates!.ObterTemplateDaString(camposDoBoleto, texto);
                // Returns the rendered text along with the contract's `Data`, matching the shape
                // used by `obterParametrosDoHistorico`.
                return Ok(new { template = templateAlterado, dataHoraAlteracao = contratoBancario!.Data });
            }
            catch (Exception erro)
            {
                return Conflict(new { message = erro.Message });
            }
        }

        /// <summary>
        /// Previews the name the next remittance file would get from a name pattern and sequence
        /// sent by the client, without reading or saving the contract.
        /// </summary>
        [Route("obterNomeProximoArquivoDeRemessa")]
        [HttpPost]
        public IActionResult ObterNomeProximoArquivoDeRemessa([FromBody] ContratoBancarioDto? contratoBancarioDto)
        {
            // Validation failures and other errors leave through the catch below as 409 responses.
            try
            {
                _permissao = (IPermissao?)_service!.GetService(typeof(IPermissao));
                _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa, true);
                // A null or empty name is rejected before the helper is called, so the helper
                // never receives a blank pattern from this endpoint.
                if (string.IsNullOrEmpty(contratoBancarioDto!.NomeDoArquivoDeRemessa))
                    throw new Exception("Nome do arquivo de remessa não pode ficar em branco");
                // The same helper fills `NomeDoProximoArquivoDeRemessa` when the contract DTO is
                // built, so this preview matches what the contract screen shows for the same name
                // and sequence.
                var proxNomeDeArq = ObterExemploDeNomeDeArquivoDeRemessa(contratoBancarioDto!.NomeDoArquivoDeRemessa, contratoBancarioDto.SequenciaDeRemessa);
                return Ok(new { proxNomeDeArq });
            }
            catch (Exception erro)
            {
                return Conflict(new { message = erro.Message });
            }
        }

        /// <summary>
        /// Looks up license information for the bank given by `BancoNumero`, for the company
        /// selected through `CodigoFilial`.
        /// </summary>
        [Route("obterLicencaBanco")]
        [HttpPost]
        /// <param name="contratoBancarioDto">Parametros necessários!</param>
        /// <returns>Informações da Licença do banco</returns>
        public IActionResult ObterLicencaBanco([FromBody] ContratoBancarioDto? contratoBancarioDto)
        {
            // Failures, including the missing-filial check, come back as 409 with their message.
            try
            {
                _permissao = (IPermissao?)_service!.GetService(typeof(IPermissao));
                _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa, true);
                // Zero is treated as no filial selected and is rejected before any lookup.
                if (contratoBancarioDto!.CodigoFilial == 0)
                    throw new Exception("Por favor selecione a filial");

                // `_service` is dereferenced with `?.` here, while the services themselves are
                // required. A missing registration throws, and the catch turns that into a 409.
                var servicoDeContaCorrente = _service?.GetRequiredService<IServicoDeContaCorrente>();
                var servicoDeEmpresaLocal = _service?.GetRequiredService<IServicoDeEmpresaLocal>();

                // The filial code from the body identifies the company whose licenses are
                // requested.
                var empresa = servicoDeEmpresaLocal!.ObterPor(contratoBancarioDto.CodigoFilial);

                bool ignorarErroDoPortal = true;
                // The company, the bank number from the body and the `ignorarErroDoPortal` flag
                // (set to true above) are passed on to the current-account service.
                var licencasBancarias = servicoDeContaCorrente!.ObterLicencaBanco(empresa, contratoBancarioDto.BancoNumero, ignorarErroDoPortal);
                // The license data is returned under the `message` key, the same key used for
                // errors, so the client tells the two apart by the 200 or 409 status.
                return Ok(new { message = licencasBancarias });
            }
            catch (Exception erro)
            {
                return Conflict(new { message = erro.Message });
            }
        }

    }
}
