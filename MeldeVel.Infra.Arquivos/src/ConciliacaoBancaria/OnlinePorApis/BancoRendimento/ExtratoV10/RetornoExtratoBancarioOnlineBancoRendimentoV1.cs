/*
 * Fetches a Banco Rendimento statement through the communicator and turns each item of each day
 * into an ExtratoTransacao. It then fills in the file name and date. A query runs
 * ProcessarNoWebService, then PreencherDadosParaComunicacao, the request, the response mapping and
 * finally the file naming. State moves only through the inherited ExtratoBancarioOnline,
 * ComunicadorWebService and ExtratoTransacoes. The connection test instead points the communicator
 * at the token URI and stores the new token and its expiry on ExtratoBancarioOnline.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoRendimento.ExtratoV10;
using System;
using System.Security.Cryptography.X509Certificates;
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoRendimento.ExtratoV10
{
    public class RetornoExtratoBancarioOnlineBancoRendimentoV1 : BaseExtratoBancarioOnline
    {
        public RetornoExtratoBancarioOnlineBancoRendimentoV1()
        {
            ComunicadorWebService = new ExtratoBancarioOnlineBancoRendimentoComunicadorV1();
            ExtratoBancarioOnlineApi = new ExtratoBancarioOnlineBancoRendimentoApiV1();
        }

        protected internal override object ProcessarNoWebService()
        {
            // Only the statement query is handled; any other process falls through to the
            // exception below.
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.ConsultarExtratoBancario:
                    // Returned JSON is cleared before each query. Communication data is copied
                    // before the request because that step switches the base URI back to the
                    // statement endpoint.
                    ExtratoBancarioOnline.JsonsRetorno = new List<string>();
                    PreencherDadosParaComunicacao();
                    ConsultarPagamento();
                    return ExtratoTransacoes;
            }
            throw new Exception($"Processo [{ProcessoWebService.GetDescription()}] não implementado para o banco [{ExtratoBancarioOnlineApi.BancoCodigo}]!");
        }

        private void ConsultarPagamento()
        {
            // The period goes to the communicator as a dictionary of dates, with GET and an empty
            // URL complement.
            var objCorpo = new Dictionary<string, DateTime>
            {
                { "DataInicial", ExtratoBancarioOnline.DataInicial },
                { "DataFinal", ExtratoBancarioOnline.DataFinal }
            };
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, objCorpo, string.Empty);
            PreencherDadosDaRespostaConsulta(objCorpo, retorno);
        }

        private void PreencherDadosDaRespostaConsulta(object objCorpo, object retorno)
        {
            // The test environment returns the homologation DTO and production returns the regular
            // one. If the object is of the other type, the cast throws InvalidCastException.
            if (ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste)
            {
                var extratoTeste = (BancoRendimentoExtratoApiH.ExtratoDTO)retorno;
                // A failed response throws with the API's message before any transaction is added.
                if (!extratoTeste.Sucesso)
                    throw new Exception(extratoTeste.Mensagem);
                foreach (var diaExtrato in extratoTeste.Itens)
                {
                    foreach (var itemDoExtrato in diaExtrato.Itens)
                    {
                        var transacao = new ExtratoTransacao
                        {
                            Banco = ExtratoBancarioOnline.BancoCodigo,
                            Agencia = ExtratoBancarioOnline.ChaveAutenticacao2,
                            Conta = ExtratoBancarioOnline.ChaveAutenticacao3,
                            DataLancamento = itemDoExtrato.Data.ConverteStringParaData("dd/MM/yyyy"),
                            Documento = itemDoExtrato.Documento.MaxLength(50),
                            ValorLancamento = itemDoExtrato.Valor.ConvertTo2Decimal(),
                            Historico = itemDoExtrato.Historico,
                            TipoLancamento = ObterTipoOPeracao((BancoRendimentoExtratoApi.TipoOperacaoExtrato)itemDoExtrato.TipoOperacao)
                        };
                        // TipoOcorrencia holds the direction's integer as text, and the booking
                        // date doubles as the accounting date.
                        transacao.TipoOcorrencia = transacao.TipoLancamento.ToString();
                        transacao.DataContabil = transacao.DataLancamento;
                        ExtratoTransacoes.Add(transacao);
                    }
                }
                PreencherNomeEDataDoArquivo();
            }
            else
            {
                var extrato = (BancoRendimentoExtratoApi.ExtratoDTO)retorno;

                if (!extrato.Sucesso)
                    throw new Exception(extrato.Mensagem);
                foreach (var diaExtrato in extrato.Itens)
                {
                    foreach (var itemDoExtrato in diaExtrato.Itens)
                    {
                        var transacao = new ExtratoTransacao
                        {
                            Banco = ExtratoBancarioOnline.BancoCodigo,
                            Agencia = ExtratoBancarioOnline.ChaveAutenticacao2,
                            Conta = ExtratoBancarioOnline.ChaveAutenticacao3,
                            DataLancamento = itemDoExtrato.Data.ConverteStringParaData("dd/MM/yyyy"),
                            Documento = itemDoExtrato.Documento.MaxLength(50),
                            ValorLancamento = itemDoExtrato.Valor.ConvertTo2Decimal(),
                            Historico = itemDoExtrato.Historico,
                            TipoLancamento = ObterTipoOPeracao(itemDoExtrato.TipoOperacao)

                        };
                        transacao.TipoOcorrencia = transacao.TipoLancamento.ToString();
                        transacao.DataContabil = transacao.DataLancamento;
                        ExtratoTransacoes.Add(transacao);
                    }
                }
                PreencherNomeEDataDoArquivo();
            }
        }

        private void PreencherNomeEDataDoArquivo()
        {
            // Only the bank code, layout and start date placeholders are replaced. Any other
            // placeholder in the template stays as written. The date is written as yyyyMMdd.
            var nome_extrato = ExtratoBancarioOnlineApi.TemplateNomeArquivo.Replace("{BancoCodigo}", ExtratoBancarioOnlineApi.BancoCodigo);
            nome_extrato = nome_extrato.Replace("{Layout}", ExtratoBancarioOnlineApi.CodigoApi);
            nome_extrato = nome_extrato.Replace("{DataOperacao}", ExtratoBancarioOnline.DataInicial.ToString("yyyyMMdd"));
            ExtratoBancarioOnline.PreencherNomeDoArquivo(nome_extrato);
            ExtratoBancarioOnline.PreecherDataDoArquivo(ExtratoBancarioOnline.DataInicial);
        }

        /// <summary>
        /// Credit and debit map to the shared direction enum; any other value becomes NaoInformado.
        /// </summary>
        private int ObterTipoOPeracao(BancoRendimentoExtratoApi.TipoOperacaoExtrato tipoOperacao)
        {
            switch (tipoOperacao)
            {
                case BancoRendimentoExtratoApi.TipoOperacaoExtrato.Credito:
                    return ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
                case BancoRendimentoExtratoApi.TipoOperacaoExtrato.Debito:
                    return ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
            }
            return ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();
        }

        /// <summary>
        /// Points the communicator at the statement URI, using the stored token and the certificate
        /// cast to X509Certificate2. This overwrites the token URI set by
        /// ObterEPreencherTokenSeNecessario.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = ExtratoBancarioOnline.Token;
            ComunicadorWebService.WsBaseUri = ExtratoBancarioOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = ExtratoBancarioOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = ExtratoBancarioOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = ExtratoBancarioOnline.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = ExtratoBancarioOnline.TipoDeAmbiente;
            ComunicadorWebService.Certificado = (X509Certificate2)ExtratoBancarioOnline.Certificado;
        }

        /// <summary>
        /// Clearing the token and setting its expiry to MinValue forces a new token request, so the
        /// test really reaches the token endpoint.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            //Testa o token
            ExtratoBancarioOnline.Token = string.Empty;
            ExtratoBancarioOnline.ValidadeToken = DateTime.MinValue;
            var resultado = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(resultado) ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + ExtratoBancarioOnline.Token + "]" : $"Erro: [{resultado}]";

        }

        private string ObterEPreencherTokenSeNecessario()
        {
            // A stored token is reused while its expiry is still in the future; null means
            // success.
            if (!string.IsNullOrEmpty(ExtratoBancarioOnline.Token) && ExtratoBancarioOnline.ValidadeToken > DateTime.Now)
                return null;//null é retorno de como sucesso.
            ComunicadorWebService.WsBaseUri = ExtratoBancarioOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = ExtratoBancarioOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = ExtratoBancarioOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = ExtratoBancarioOnline.ChaveAutenticacao3;
            var token = ComunicadorWebService.ObterToken();
            // Any result that is not a TokenItauSisPag is treated as an error, and its text is
            // returned.
            if (token.GetType() != typeof(MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau.TokenItauSisPag))
                return token.ToString();
            var tokenItau = (MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoItau.TokenItauSisPag)token;
            // The token is stored as "type token", for example "Bearer abc". With expires_in 300
            // it is valid until 300 seconds from now.
            ExtratoBancarioOnline.Token = $"{tokenItau.token_type} {tokenItau.access_token}";
            ExtratoBancarioOnline.ValidadeToken = DateTime.Now.AddSeconds(tokenItau.expires_in);
            return null;
        }

        /// <summary>
        /// The response is not read; the same statement object is returned unchanged.
        /// </summary>
        protected override IExtratoBancarioOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return ExtratoBancarioOnline;
        }

        /// <summary>
        /// This API has no registration step, so calling it always throws.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }
    }
}
