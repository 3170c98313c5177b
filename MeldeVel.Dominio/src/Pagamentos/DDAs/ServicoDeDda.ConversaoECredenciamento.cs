/*
 * Turns a bank DDA transaction into a Dda record, and gets a credentialing link for a bank
 * contract through the online DDA API. ConverteTransacaoEmDDA copies the transaction's fields onto
 * a given Dda. Each discount, interest and fine code decides whether its amount is stored as a
 * percentage or as a money value. CredenciamentoDdaOnlineApi loads the contract's API settings
 * into the shared _ddaOnline client and attaches a certificate when the contract names one.
 * ObterCredenciamento then asks the client for the link and, unless a valid URL came back, writes
 * the client's refreshed token data back onto the contract.
 */
namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    using System;
    using MeldeVel.Dominio.Filiais;
    using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
    using MeldeVel.Dominio.Pagamentos.Parcelas;
    using MeldeVel.Dominio.Parceiros;
    using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
    using MeldeVel.Dominio.Pagamentos.Bancos;
    using MeldeVel.Dominio.Pagamentos.Contratos;
    using MeldeVel.Infra.Arquivos;
    using MeldeVel.Infra.Arquivos.Pagamento.DDAs;
    using MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores;
    using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis;
    using MeldeVel.Infra.Arquivos.Arquivos;
    using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
    using MeldeVel.Infra.Conciliacao.Arquivos;
    using MeldeVel.Infra.Conciliacao;
    using MeldeVel.Infra.Tipos.Extensoes;
    using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;

    /// <summary>
    /// TortaRia.Dominio.Pagamentos.DDAs[ServicoDeDda]
    /// </summary>
    public partial class ServicoDeDda : IServicoDeDda
    {
        #region [Operações Do DDA Compartilhadas]
        /// <summary>
        /// MeldeVel.Dominio.Pagamentos.DDAs[ServicoDeDda].ConverteTransacaoEmDDA
        /// Converte os dados de uma transação do DDA em um DDA para gravação
        /// </summary>
        /// <param name="dda">Um DDA instanciado</param>
        /// <param name="ddaTransacao">Uma transação do DDA</param>
        /// <returns>Retorna o DDA</returns>
        private Dda ConverteTransacaoEmDDA(Dda dda, MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaTransacao ddaTransacao)
        {
            // Returns null only when both arguments are null; every other case goes on and reads
            // both objects.
            if (ddaTransacao == null && dda == null)
            {
                return null;
            }

            // Each local starts from the Dda's stored value, or 0 without one, so a field the
            // codes below don't pick keeps what the record already held. For example, with
            // Codigo1Desconto set to a percentage code and Valor1Desconto 2.5, Percentual1Desconto
            // becomes 2.5 while Valor1Desconto keeps its previous amount.
            var valor1desconto = dda?.Valor1Desconto ?? 0;
            var percentual1desconto = dda?.Percentual1Desconto ?? 0;
            var valor2desconto = dda?.Valor2Desconto ?? 0;
            var percentual2desconto = dda?.Percentual2Desconto ?? 0;
            var valor3desconto = dda?.Valor3Desconto ?? 0;
            var percentual3desconto = dda?.Percentual3Desconto ?? 0;
            var percentualJurosDemora = dda?.PercentualJuroMora ?? 0;
            var jurosMora = dda?.JurosMora ?? 0;
            var percentualMulta = dda?.PercentualMulta ?? 0;
            var valorMulta = dda?.ValorDaMulta ?? 0;

            // A discount code picks which field the bank's single Valor1Desconto lands in. The
            // first two codes store it as a percentage, the next four store it as a money
            // value, and any other code leaves both fields at their starting values.
            if (ddaTransacao.Codigo1Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualComValorDataLimite) ||
                ddaTransacao.Codigo1Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorPercentualDataLimite))
            {
                percentual1desconto = Convert.ToDouble(ddaTransacao.Valor1Desconto);
            }
            else if (ddaTransacao.Codigo1Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorFixoDataLimite) || ddaTransacao.Codigo1Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualSemValorLimite) || ddaTransacao.Codigo1Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.SemDesconto) || ddaTransacao.Codigo1Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorFixoAteData)
            )
            {
                valor1desconto = Convert.ToDouble(ddaTransacao.Valor1Desconto);
            }

            // The second and third discount slots follow the same split as the first, each judged
            // only by its own code.
            if (ddaTransacao.Codigo2Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualComValorDataLimite) ||
                ddaTransacao.Codigo2Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorPercentualDataLimite)
            )
            {
                percentual2desconto = Convert.ToDouble(ddaTransacao.Valor2Desconto);
            }
            else if (ddaTransacao.Codigo2Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorFixoDataLimite) || ddaTransacao.Codigo2Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualSemValorLimite) || ddaTransacao.Codigo2Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.SemDesconto) || ddaTransacao.Codigo2Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorFixoAteData)
            )
            {
                valor2desconto = Convert.ToDouble(ddaTransacao.Valor2Desconto);
            }

            if (ddaTransacao.Codigo3Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualComValorDataLimite) ||
                ddaTransacao.Codigo3Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorPercentualDataLimite)
            )
            {
                percentual3desconto = Convert.ToDouble(ddaTransacao.Valor3Desconto);
            }
            else if (ddaTransacao.Codigo3Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorFixoDataLimite) || ddaTransacao.Codigo3Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.PercentualSemValorLimite) || ddaTransacao.Codigo3Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.SemDesconto) || ddaTransacao.Codigo3Desconto == Convert.ToInt32(EnumDdaCodigoDescontoGenerico.ValorFixoAteData)
            )
            {
                valor3desconto = Convert.ToDouble(ddaTransacao.Valor3Desconto);
            }

            // For these three interest codes the transaction's JurosDeMora is read as a
            // percentage.
            if (ddaTransacao.CodigoJurosMora == Convert.ToInt32(EnumDdaCodigoJuroMoraGenerico.PorAtraso) || ddaTransacao.CodigoJurosMora == Convert.ToInt32(EnumDdaCodigoJuroMoraGenerico.PorAtrasoDispensaJuros) || ddaTransacao.CodigoJurosMora == Convert.ToInt32(EnumDdaCodigoJuroMoraGenerico.ApartirData))
            {
                percentualJurosDemora = Convert.ToDouble(ddaTransacao.JurosDeMora);
            }

            // Only ValorAoDia stores JurosDeMora as a money amount, so a code matching neither
            // block leaves both interest fields at their starting values.
            if (ddaTransacao.CodigoJurosMora == Convert.ToInt32(EnumDdaCodigoJuroMoraGenerico.ValorAoDia))
            {
                jurosMora = Convert.ToDouble(ddaTransacao.JurosDeMora);
            }

            // The fine follows the same split: IndicaPercentual fills PercentualMulta and
            // IndicaValorFixo fills ValorDaMulta. Any other code changes neither.
            if (ddaTransacao.CodigoMulta == Convert.ToInt32(EnumDdaCodigoMultaGenerico.IndicaPercentual))
            {
                percentualMulta = Convert.ToDouble(ddaTransacao.ValorMulta);
            }
            else if (ddaTransacao.CodigoMulta == Convert.ToInt32(EnumDdaCodigoMultaGenerico.IndicaValorFixo))
            {
                valorMulta = Convert.ToDouble(ddaTransacao.ValorMulta);
            }

            // The company account is read with null-conditional access, so a transaction without
            // EmpresaConta leaves all five of these fields null.
            dda.EmpresaCodigoBanco = ddaTransacao.EmpresaConta?.CodigoDoBanco;
            dda.EmpresaAgencia = ddaTransacao.EmpresaConta?.NumeroDaAgencia;
            dda.EmpresaAgenciaDigito = ddaTransacao.EmpresaConta?.DigitoVerificadorDaAgencia;
            dda.EmpresaContaNumero = ddaTransacao.EmpresaConta?.NumeroDaConta;
            dda.EmpresaContaDigito = ddaTransacao.EmpresaConta?.DigitoVerificadorDaConta;
            dda.CedenteTipoInscricao = ddaTransacao.CedenteTipoInscricao;
            dda.CedenteNumeroInscricao = ddaTransacao.CedenteNumeroInscricao;
            dda.CedenteNome = ddaTransacao.CedenteNome;
            dda.ValorNominalTitulo = Convert.ToDouble(ddaTransacao.ValorNominalTitulo);
            dda.NumeroTituloCobranca = ddaTransacao.NumeroDocumento;
            dda.EmissaoTitulo = ddaTransacao.EmissaoTitulo;
            dda.VencimentoTitulo = ddaTransacao.DataVencimento;
            // Species and portfolio are stored as the text form of the transaction's values.
            dda.EspecieTitulo = ddaTransacao.EspecieTitulo.ToString();
            dda.CobrancaCodigoCarteira = ddaTransacao.CarteiraCobranca.ToString();
            dda.CobrancaBancoCodigo = ddaTransacao.CedenteConta?.CodigoDoBanco;
            dda.CobrancaAgencia = ddaTransacao.CedenteConta?.NumeroDaAgencia;
            dda.CobrancaAgenciaDigito = ddaTransacao.CedenteConta?.DigitoVerificadorDaAgencia;
            // The collection account number and its digit fall back to an empty string, while the
            // bank, agency and agency digit just above stay null when CedenteConta is missing.
            dda.CobrancaConta = ddaTransacao.CedenteConta?.NumeroDaConta ?? "";
            dda.CobrancaContaDigito = ddaTransacao.CedenteConta?.DigitoVerificadorDaConta ?? "";
            // Convert.ToInt16 throws OverflowException for values outside -32768..32767. The same
            // holds for every code converted below.
            dda.CobrancaCodigoMoeda = Convert.ToInt16(ddaTransacao.CodigoMoeda);
            dda.CobrancaPraca = ddaTransacao.PracaCobranca;
            // A missing drawer/guarantor value is stored as 0 or an empty string, never as null.
            dda.SacadorAvalistaTipoInscricao = ddaTransacao?.SacadorAvalistaTipoInscricao ?? 0;
            dda.SacadorAvalistaNumeroInscricao = ddaTransacao?.SacadorAvalistaNumeroInscricao ?? "";
            dda.SacadorAvalistaNome = ddaTransacao?.SacadorAvalistaNome ?? "";
            dda.Codigo1Desconto = Convert.ToInt16(ddaTransacao.Codigo1Desconto);
            // Discount dates are stored as text in dd/MM/yyyy form: a two-digit day and month and
            // a four-digit year. A missing date stays null. The same format is used for the other
            // dates below.
            dda.Data1Desconto = ddaTransacao.Data1Desconto?.ToString("dd/MM/yyyy");
            // The percentage and value worked out above are written here, including any that were
            // carried over unchanged from the existing record.
            dda.Percentual1Desconto = percentual1desconto;
            dda.Valor1Desconto = valor1desconto;
            dda.Codigo2Desconto = Convert.ToInt16(ddaTransacao.Codigo2Desconto);
            dda.Data2Desconto = ddaTransacao.Data2Desconto?.ToString("dd/MM/yyyy");
            dda.Percentual2Desconto = percentual2desconto;
            dda.Valor2Desconto = valor2desconto;
            dda.Codigo3Desconto = Convert.ToInt16(ddaTransacao.Codigo3Desconto);
            dda.Data3Desconto = ddaTransacao.Data3Desconto?.ToString("dd/MM/yyyy");
            dda.Percentual3Desconto = percentual3desconto;
            dda.Valor3Desconto = valor3desconto;
            dda.CodigoJurosMora = Convert.ToInt16(ddaTransacao.CodigoJurosMora);
            dda.PercentualJuroMora = percentualJurosDemora;
            dda.JurosMora = jurosMora;
            dda.CodigoMulta = Convert.ToInt16(ddaTransacao.CodigoMulta);
            dda.PercentualMulta = percentualMulta;
            dda.DataMulta = ddaTransacao.DataMulta?.ToString("dd/MM/yyyy");
            dda.ValorDaMulta = valorMulta;
            dda.CodigoDeProtesto = Convert.ToInt16(ddaTransacao.CodigoProtesto);
            // Stored as dd/MM/yyyy text, taken from the transaction's protest limit date.
            dda.DataLimitePagamento = ddaTransacao.DataLimiteProtesto?.ToString("dd/MM/yyyy");
            dda.DiasProtesto = ddaTransacao.NumeroDiaProtesto;
            dda.ValorAbatimento = Convert.ToDouble(ddaTransacao.ValorAbatimento);
            dda.Instrucao1 = ddaTransacao.Instrucao1;
            dda.Instrucao2 = ddaTransacao.Instrucao2;
            // The same instance that was passed in is returned, now filled in place.
            return dda;
        }
        #endregion [Operações Do DDA Compartilhadas]

        #region [Operações Direta DDA Online]
        /// <summary>
        /// MeldeVel.Dominio.Pagamentos.DDAs[ServicoDeDda].CredenciamentoDdaOnlineApi
        /// </summary>
        /// <param name="contrato">Contrato</param>
        /// <returns>Retorna o link de credenciamento.</returns>
        public string CredenciamentoDdaOnlineApi(MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento contrato)
        {
            // These settings go into the _ddaOnline field, which is shared by the whole service.
            // ObterCredenciamento reads the token fields back from it, so they must be set before
            // that call.
            _ddaOnline.Token = contrato.DdaTokenApi;
            _ddaOnline.RefreshToken = contrato.DdaRefreshTokenApi;
            _ddaOnline.BancoCodigo = contrato.CodigoDoBanco;
            _ddaOnline.ChaveAutenticacao1 = contrato.DdaChaveAutenticacao1Api;
            _ddaOnline.ChaveAutenticacao2 = contrato.DdaChaveAutenticacao2Api;
            _ddaOnline.ChaveAutenticacao3 = contrato.DdaChaveAutenticacao3Api;
            _ddaOnline.CodigoApi = contrato.DdaVersaoApi;
            // A contract with no recorded expiry (DateTime.MinValue) gets a time ten minutes in
            // the past. The client therefore sees a recent expiry that has already passed, not the
            // minimum date.
            _ddaOnline.ValidadeToken = contrato.ValidadeTokenApi != DateTime.MinValue ? contrato.ValidadeTokenApi : DateTime.Now.AddMinutes(-10);
            _ddaOnline.WsUriRegistro = contrato.DdaUrlProcessoApi;
            _ddaOnline.WsUriToken = contrato.DdaUrlTokenApi;
            // The stored integer is cast straight to the enum, so any number is accepted,
            // including one with no named member.
            _ddaOnline.TipoDeAmbiente = (EnumTipoAmbienteProcessoApi)contrato.DdaTipoAmbienteApi;

            // A certificate id of zero or less means none is configured, so certificate loading is
            // skipped and the link is requested at once.
            if (contrato.DdaCertificadoApi <= 0)
            {
                return this.ObterCredenciamento(contrato);
            }

            // The API operations are looked up by the contract's API version and used to attach
            // the certificate to the same _ddaOnline client before the link is requested.
            var operacoes = _servicoApiDeDdaOnline.ObterPor(contrato.DdaVersaoApi);
            this.PreencherCertificadoDdaSeNecessario(contrato, operacoes, _ddaOnline);
            return ObterCredenciamento(contrato);
        }

        /// <summary>
        /// Obter o link de credenciamento
        /// </summary>
        /// <param name="contrato">Contrato bancário de pagamento</param>
        /// <returns>Link.</returns>
        private string ObterCredenciamento(MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento contrato)
        {
            // Credenciamento must run before the switch, because the switch reads the
            // TipoCredenciamento value left on the client after this call.
            var credenciamento = _ddaOnline.Credenciamento();
            switch (_ddaOnline.TipoCredenciamento)
            {
                // Whether the client reports success or an error, a result that is a valid http or
                // https URL is returned right away and the contract is left untouched.
                case TipoCredenciamentoApiEnum.DdaOnlineGerouCredencamento:
                    if (this.ehUmaUrlValida(credenciamento))
                    {
                        return credenciamento;
                    }

                    break;
                case TipoCredenciamentoApiEnum.DdaOnlineGerouError:
                    if (this.ehUmaUrlValida(credenciamento))
                    {
                        return credenciamento;
                    }

                    break;
            }

            // Any other outcome, including a result that isn't a URL, copies the client's current
            // token, expiry, refresh token and third key back onto the contract. The raw result is
            // still returned to the caller.
            contrato.DdaTokenApi = _ddaOnline.Token;
            contrato.ValidadeTokenApi = _ddaOnline.ValidadeToken;
            contrato.DdaRefreshTokenApi = _ddaOnline.RefreshToken;
            contrato.DdaChaveAutenticacao3Api = _ddaOnline.ChaveAutenticacao3;
            return credenciamento;
        }

        /// <summary>
        /// ehUmaUrlValida
        /// </summary>
        /// <param name="url">Url</param>
        /// <returns>Bool.</returns>
        private bool ehUmaUrlValida(string url)
        {
            if (!url.StartsWith("http"))
            {
                return false;
            }

            // Even after the prefix check, only an absolute URI whose scheme is exactly http or
            // https counts as valid.
            if (Uri.TryCreate(url, UriKind.Absolute, out var uriResult))   
            {           
                return (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
            }        
                
            return false;
        } 
        #endregion [Operações Direta DDA Online]
    }
}
