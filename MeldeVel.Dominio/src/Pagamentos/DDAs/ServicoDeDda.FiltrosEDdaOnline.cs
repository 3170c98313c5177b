/*
 * Builds DDA query filters from a request, fills display descriptions on DDA records, saves DDA
 * updates, tests a contract's online DDA API and records an occurrence when a bank transaction
 * reaches an existing DDA. The filter objects and the online client are instance fields. Each call
 * reconfigures these shared objects and passes them on, rather than creating new ones.
 * TestarComunicacaoDdaOnlineApi copies the contract's API settings into the online client and
 * attaches a certificate when the API registration enables one. It then runs the test.
 * SalvarOcorrenciaCasoNecessario writes the DDA change and its occurrence together inside one
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Dicionarios;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Dominio.Integridade;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public partial class ServicoDeDda : IServicoDeDda
    {
        /// <summary>
        /// Adds a filter only when its criterion is set: status when StatusId is zero or more, due
        /// date when either bound differs from DateTime.MinValue, branch when any code is given,
        /// contract when the code is positive, and supplier when the code is non-empty. For
        /// example, StatusId -1 with only DataVencimentoAte set and contract 0 gives a list holding
        /// the due-date filter and then the service-link filter.
        /// </summary>
        private List<IFiltroDda> ObterFitrosDda(FiltroDeDda filtroDeDda)
        {
            List<IFiltroDda> filtrosDda = new List<IFiltroDda>();
            if (filtroDeDda.StatusId >= 0)
            {
                _filtroDdaPorStatus.StatusDda = filtroDeDda.StatusId;
                filtrosDda.Add(_filtroDdaPorStatus);
            }

            // Each bound is assigned only when given, so a one-sided range sets just one date on
            // the shared due-date filter.
            if (filtroDeDda.DataVencimentoDe != DateTime.MinValue) _filtroDdaPorVencimento.DataDeInicio = filtroDeDda.DataVencimentoDe;
            if (filtroDeDda.DataVencimentoAte != DateTime.MinValue) _filtroDdaPorVencimento.DataDeTermino = filtroDeDda.DataVencimentoAte;
            if (filtroDeDda.DataVencimentoDe != DateTime.MinValue || filtroDeDda.DataVencimentoAte != DateTime.MinValue) filtrosDda.Add(_filtroDdaPorVencimento);

            if (filtroDeDda.CodigosDeFilial.Any())
            {
                _filtroDdaPorFilial.CodigosDeFilial = filtroDeDda.CodigosDeFilial;
                filtrosDda.Add(_filtroDdaPorFilial);
            }

            if (filtroDeDda.CodigoDoContrato > 0)
            {
                _filtroDdaPorContrato.CodigoDoContrato = filtroDeDda.CodigoDoContrato;
                filtrosDda.Add(_filtroDdaPorContrato);
            }

            if (!String.IsNullOrEmpty(filtroDeDda.CodegoFornecedor))
            {
                _filtroDdaPorFornecedor.CardCode = filtroDeDda.CodegoFornecedor;
                filtrosDda.Add(_filtroDdaPorFornecedor);
            }

            // Added unconditionally, so the returned list always has at least this filter.
            _filtroDdaPorServicoVinculoAutomatico.ProcessoDdaServicoEnum = filtroDeDda.ProcessoDdaServicoEnum;
            filtrosDda.Add(_filtroDdaPorServicoVinculoAutomatico);

            return filtrosDda;
        }

        /// <summary>
        /// Returns without work when the flag is false or the list is null or empty. Otherwise all
        /// lookups are loaded once, before the loop, so each DDA is matched in memory instead of
        /// querying per record.
        /// </summary>
        private void PreencherCombo(bool preencherCombo, List<Dda> ddas)
        {
            if (!preencherCombo) return;
            if (ddas == null || !ddas.Any()) return;

            var statusDda = _todosStatusDda.ObterTodos();
            var filiais = _todasAsFiliais.ObterTodas(null);
            var contratos = _todosOsContratos.ObterTodos();
            var tipoDeProtesto = DdaCodigoParaProtesto.GetDdaCodigoParaProtesto().ToList();
            var tipoDeDesconto = DdaCodigoDeDesconto.GetDdaCodigoDeDesconto().ToList();
            var tipoDeMulta = DdaCodigoDeMulta.GetDdaCodigoDeMulta().ToList();
            var tipoJuroMora = DdaCodigoDeJurosMora.GetDdaCodigoDeJurosMora().ToList();
            var detalheEmpresa = _detalhesDaEmpresa.Obter(null);

            ddas.ForEach(d =>
            {
                var status = statusDda.FirstOrDefault(x => x.Codigo == d.StatusId).Descricao;
                // With multiple branches disabled, every DDA gets the first branch returned,
                // whatever its CompanyId.
                var filial = detalheEmpresa.MultiplasFiliaisAtivada
                    ? filiais.FirstOrDefault(f => f.Codigo == d.CompanyId)
                    : filiais.FirstOrDefault();
                var contrato = contratos.FirstOrDefault(c => c.Codigo == d.CodigoDoContrato);
                var contratoVinculo = contratos.FirstOrDefault(c => c.Codigo == d.ContratoVinculo);
                // When no key matches, the entry that comes back has a null Value, and the checks
                // below leave that description as it was.
                var codigoDePrecesto = tipoDeProtesto.FirstOrDefault(t => t.Key == d.CodigoDeProtesto);
                var codigo1Desconto = tipoDeDesconto.FirstOrDefault(t => t.Key == d.Codigo1Desconto);
                var codigo2Desconto = tipoDeDesconto.FirstOrDefault(t => t.Key == d.Codigo2Desconto);
                var codigo3Desconto = tipoDeDesconto.FirstOrDefault(t => t.Key == d.Codigo3Desconto);
                var codigoMulta = tipoDeMulta.FirstOrDefault(t => t.Key == d.CodigoMulta);
                var codigoJuroMora = tipoJuroMora.FirstOrDefault(t => t.Key == d.CodigoJurosMora);

                // Produces "code - description", for example StatusId 3 gives "3 - " followed by
                // that status's Descricao.
                d.StatusDescricao = $"{d.StatusId} - {status}";
                d.FilialDescricao = $"{filial.Codigo} - {filial.NomeDaEmpresa}";
                d.ContratoDescricao = contrato.DescricaoComContaEBanco;
                if (codigoDePrecesto.Value != null) d.CodigoDeProtestoDescricao = codigoDePrecesto.Value;
                if (codigo1Desconto.Value != null) d.Codigo1DescontoDescricao = codigo1Desconto.Value;
                if (codigo2Desconto.Value != null) d.Codigo2DescontoDescricao = codigo2Desconto.Value;
                if (codigo3Desconto.Value != null) d.Codigo3DescontoDescricao = codigo3Desconto.Value;
                if (codigoMulta.Value != null) d.CodigoMultaDescricao = codigoMulta.Value;
                if (codigoJuroMora.Value != null) d.CodigoJurosMoraDescricao = codigoJuroMora.Value;
                // ContratoVinculo is optional, so its description is set only when a matching
                // contract exists.
                if (contratoVinculo != null) d.ContratoVinculoDescricao = contratoVinculo.DescricaoComContaEBanco;
            });
        }

        /// <summary>
        /// Stamps each DDA with whether the service made the call, then saves it. Each record is
        /// saved by its own Atualizar call, in list order.
        /// </summary>
        public void Atualiza(List<Dda> ddasParaAtualizar)
        {
            ddasParaAtualizar.ForEach(dda =>
            {
                dda.VinculoAutomaticoServico = ChamadoPeloServico;
                _todosDda.Atualizar(dda);
            });
        }
        
        /// <summary>
        /// Copies the contract's token, keys, URLs, version and environment into the shared online
        /// client, then returns the client's test result.
        /// </summary>
        public string TestarComunicacaoDdaOnlineApi(ContratoBancarioDePagamento contrato)
        {
            _ddaOnline.Token = contrato.DdaTokenApi;
            _ddaOnline.RefreshToken = contrato.DdaRefreshTokenApi;
            _ddaOnline.BancoCodigo = contrato.CodigoDoBanco;
            _ddaOnline.ChaveAutenticacao1 = contrato.DdaChaveAutenticacao1Api;
            _ddaOnline.ChaveAutenticacao2 = contrato.DdaChaveAutenticacao2Api;
            _ddaOnline.ChaveAutenticacao3 = contrato.DdaChaveAutenticacao3Api;
            _ddaOnline.CodigoApi = contrato.DdaVersaoApi;
            // The validity is set ten minutes before now, so the stored token's validity has
            // already passed when the test runs.
            _ddaOnline.ValidadeToken = DateTime.Now.AddMinutes(-10);
            _ddaOnline.WsUriRegistro = contrato.DdaUrlProcessoApi;
            _ddaOnline.WsUriToken = contrato.DdaUrlTokenApi;
            _ddaOnline.TipoDeAmbiente = (EnumTipoAmbienteProcessoApi)contrato.DdaTipoAmbienteApi;
            // A certificate code of zero or less skips the registration lookup and tests with the
            // contract settings alone.
            if (contrato.DdaCertificadoApi <= 0)
                return _ddaOnline.TestarComunicacaoComWebService();

            // The registration for the contract's API version decides, through
            // HabilitaCertificado, whether a certificate is loaded at all.
            var apiRegistro = _servicoApiDeDdaOnline.ObterPor(contrato.DdaVersaoApi);
            PreencherCertificadoDdaSeNecessario(contrato, apiRegistro, _ddaOnline);

            return _ddaOnline.TestarComunicacaoComWebService();
        }

        /// <summary>
        /// Does nothing when the registration disables certificates. Otherwise it throws if the
        /// code finds no certificate, if its expiry date is before now, or if it cannot be loaded
        /// as an X509 certificate. On success it sets ParametrosApi and Certificado on the client
        /// it was given.
        /// </summary>
        private void PreencherCertificadoDdaSeNecessario(ContratoBancarioDePagamento contrato, IDdaOnlineApi apiRegistro, IDdaOnline ddaOnline)
        {
            if (!apiRegistro.HabilitaCertificado) return;

            var certificado = _servicoCertificado.ObterPor(contrato.DdaCertificadoApi);

            if (certificado == null)
            {
                throw new Exception($"O Certificado de Código [{contrato.DdaCertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado!");
            }

            if (certificado.DataDeExpiracao < DateTime.Now)
            {
                throw new Exception($"O Certificado de Código [{contrato.DdaCertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado, está vencido!");
            }

            // The certificate reaches the client in two forms: the file bytes as base64 with the
            // password, as named parameters, and the loaded X509 object below.
            ddaOnline.ParametrosApi = new List<IParametroApi>(){
                    new ParametroApi(){Nome = "CERTIFICADO", Valor = Convert.ToBase64String(certificado.Arquivo.Conteudo)},
                    new ParametroApi(){Nome = "CERTIFICADOSENHA", Valor = certificado.SenhaCertificado  },
                };

            ddaOnline.Certificado = _servicoCertificado.CarregarX509Certificado(certificado);

            if (ddaOnline.Certificado == null)
            {
                throw new Exception($"Erro: Não foi possivel carregar o Certificado de Código [{contrato.DdaCertificadoApi}], Vinculado no contrato [{contrato.Codigo} - {contrato.Descricao}] não foi encontrado!");
            }
        }

        /// <summary>
        /// Returns at once for a null DDA. The DDA's current status decides what the transaction
        /// may change and which message is recorded for it.
        /// </summary>
        private void SalvarOcorrenciaCasoNecessario(Dda dda, DdaTransacao ddaTransacao, ContratoBancarioDePagamento contrato)
        {
            if (dda == null) return;

            var statusDdaAtual = (EnumDdaTipoStatus)dda.StatusId;

            OcorrenciasDDA ocorrenciasDDA = new OcorrenciasDDA();
            var ocorrencia = string.Empty;

            switch (statusDdaAtual)
            {
                // An unlinked DDA takes the transaction's data. A movement code equal to
                // OcorrenciaDeBaixa then overrides its status to Baixado.
                case EnumDdaTipoStatus.NaoVinculado:
                    ocorrencia = "Ocorrência [" + ddaTransacao.CodigoDeMovimento + " - " + ddaTransacao.DescricaoMovimento?.Trim() + "]";
                    ocorrenciasDDA = new OcorrenciasDDA
                    {
                        Mensagem = ocorrencia,
                        DataDeAlteracao = DateTime.Now,
                        NomeDoArquivo = ddaTransacao.NomeDoArquivo,
                        UsuarioDoProcesso = ChamadoPeloServico ? "SERVIÇO" : _userName,
                        CodigoDoContrato = contrato.Codigo,
                        CodigoDda = dda.Codigo,
                    };
                    // Conversion runs after the occurrence is built, so the occurrence keeps the
                    // DDA's code from before the conversion.
                    dda = ConverteTransacaoEmDDA(dda, ddaTransacao);
                    if (ddaTransacao.CodigoDeMovimento == OcorrenciaDeBaixa) dda.StatusId = Convert.ToInt32(EnumDdaTipoStatus.Baixado);
                    break;
                // A linked DDA keeps its data; only a message saying it cannot be updated is
                // recorded.
                case EnumDdaTipoStatus.Vinculado:
                    ocorrencia = "Títulos vinculados não podem ser atualizados";
                    ocorrenciasDDA = new OcorrenciasDDA
                    {
                        Mensagem = ocorrencia,
                        DataDeAlteracao = DateTime.Now,
                        NomeDoArquivo = ddaTransacao.NomeDoArquivo,
                        UsuarioDoProcesso = ChamadoPeloServico ? "SERVIÇO" : _userName,
                        CodigoDoContrato = contrato.Codigo,
                        CodigoDda = dda.Codigo,
                    };
                    break;
            }

            // For any other status the message stays empty, and the empty OcorrenciasDDA created
            // before the switch is what gets included.
            dda.MensagemDaUltimaOcorrencia = ocorrencia;

            // The update and the occurrence insert take effect together only if Complete is
            // reached. An exception before it leaves the scope without completing.
            using (var controle = _controleDeTransacao.Crie())
            {
                _todosDda.Atualizar(dda);
                _todasAsOcorrenciasDda.Incluir(new[] { ocorrenciasDDA });
                controle.Complete();
            }

        }
    }
}
