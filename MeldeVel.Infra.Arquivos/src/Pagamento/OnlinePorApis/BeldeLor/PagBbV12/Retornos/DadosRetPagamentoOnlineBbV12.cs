using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.PagBbV12.Retornos
{
    public class ErroDoLotePixPagBbV12
    {
        public string codigoOcorrenciaErroLote { get; set; }
        public string textoOcorrenciaErroLote { get; set; }
    }
    internal class RetornoErroCampoPagBbV12
    {
        public string codigo { get; set; }
        public string ocorrencia { get; set; }
        public string versao { get; set; }
        public string message { get; set; }
        public string error_description { get; set; }
        private string _mensagem;
        /// <summary>
        /// Falls back in order: an explicitly set mensagem, then error_description, then message.
        /// This lets one type carry error shapes that use different field names.
        /// </summary>
        public string mensagem
        {
            get => 
                !string.IsNullOrEmpty(_mensagem) ? _mensagem :
                !string.IsNullOrEmpty(error_description) ? error_description : message;
            set => _mensagem = value;
        }
    }
    internal class RetornoErroPagBbV12
    {
        public string codigo { get; set; }
        public string message { get; set; }
        private List<RetornoErroCampoPagBbV12> _erros;
        private List<RetornoErroCampoPagBbV12> _errors;
        /// <summary>
        /// Erros and Errors each fall back to the other list, so whichever name the response used,
        /// both properties return the same items. A setter only fills its own field.
        /// </summary>
        public List<RetornoErroCampoPagBbV12> Erros
        {
            get => _erros ?? _errors;
            set => _erros = value;
        }
        public List<RetornoErroCampoPagBbV12> Errors
        {
            get => _errors ?? _erros;
            set => _errors = value;
        }
        public bool ErroToken { get; set; }
        public string JsonRetorno { get; set; }
    }
    public class LancamentoCanceladoPagBbV12
    {
        /// <summary>
        /// Lists start empty so that a response without erros still gives callers a list they can
        /// enumerate without a null check.
        /// </summary>
        public LancamentoCanceladoPagBbV12() => 
            erros = new List<string>(); 
        public string idLancamento { get; set; }
        public string identificadorLancamento { get; set; }
        public string estadoLancamento { get; set; }
        public List<string> erros { get; set; }
    }
    public class RetornoSucessoCancelamentoPagBbV12
    {
        /// <summary>
        /// Starts with an empty list so that a cancellation response without lancamentos can still
        /// be enumerated.
        /// </summary>
        public RetornoSucessoCancelamentoPagBbV12() => 
            lancamentos = new List<LancamentoCanceladoPagBbV12>();
        public string numeroLote { get; set; }
        public string estadoRequisicao { get; set; }
        public List<LancamentoCanceladoPagBbV12> lancamentos { get; set; }
        public string JsonRetorno { get; set; }
    }
    public class LancamentoPixConsultadoPagBbV12
    {
        public LancamentoPixConsultadoPagBbV12() => 
            erros = new List<string>();
        public string idLancamento { get; set; }
        public string identificadorLancamento { get; set; }
        public string estadoLancamento { get; set; }

        //dataPagamento: Data em que o pagamento foi efetuado, formato YYYY - MMDD.

        public string dataPagamento { get; set; }

        //valorLancamento: Valor correspondente ao pagamento, para um único pagamento específico.

        public decimal valorLancamento { get; set; }

        //valorPago: Valor correspondente ao pagamento, para um único pagamento específico ou para todos os pagamentos de um lote.

        public decimal valorPago { get; set; }

        //autenticacaoPagamento: O identificador é a autenticação bancária da operação efetivada no BB e será retornado via webservice para os meios de pagamentos que a disponibilizarem, para um único pagamento específico.
        //Nota: Quando se tratar de meio de pagamento PIX, o retorno será o Identificador da Transferência PIX, também conhecido como E2E ID. 
        public string autenticacaoPagamento { get; set; }
        public List<string> erros { get; set; }
    }
    public class RetornoSucessoConsultaLancamentosPixPagBbV12
    {
        /// <summary>
        /// Both lists start empty so that missing arrays in the query response do not leave null
        /// collections.
        /// </summary>
        public RetornoSucessoConsultaLancamentosPixPagBbV12()
        {
            listaLancamentos = new List<LancamentoPixConsultadoPagBbV12>();
            listaErrosLote = new List<ErroDoLotePixPagBbV12>();
        }

        public string numeroLote { get; set; }
        public string estadoLote { get; set; }
        public List<LancamentoPixConsultadoPagBbV12> listaLancamentos { get; set; }
        public List<ErroDoLotePixPagBbV12> listaErrosLote { get; set; }
        public string JsonRetorno { get; set; }
    }
    public class DevolucaoPixPagBbV12
    {
        //codigoIdentificadorDevolucao Alfanumérico  36  Identificador único da devolução no B.AI
        //textoEstadoLancamento Alfanumérico  15-Estado do lançamento informado no B.AI
        //valorPagamentoDevolvido Decimal  16,2 
        //Valor devolvido
        //timestampDevolucao Alfanumérico  25
        //Data hora da devolução no B.AI
        public string codigoIdentificadorDevolucao { get; set; }
        public string textoEstadoLancamento { get; set; }
        public decimal valorPagamentoDevolvido { get; set; }
        public string timestampDevolucao { get; set; }
    }
    public class RetornoSucessoDevolucaoPagBbV12
    {
        public RetornoSucessoDevolucaoPagBbV12() => 
            listaDevolucoes = new List<DevolucaoPixPagBbV12>();
        public List<DevolucaoPixPagBbV12> listaDevolucoes { get; set; }
        public string JsonRetorno { get; set; }
    }
    public class LancamentoPixIncluidoPagBbV12
    {
        public LancamentoPixIncluidoPagBbV12() => 
            erros = new List<string>();
        public string idLancamento { get; set; }
        public string identificadorLancamento { get; set; }
        public string estadoLancamento { get; set; }
        public List<string> erros { get; set; }
    }
    public class RetornoSucessoInclusaoLotePixPagBbV12
    {
        /// <summary>
        /// Both lists start empty so that missing arrays in the inclusion response do not leave
        /// null collections.
        /// </summary>
        public RetornoSucessoInclusaoLotePixPagBbV12()
        {
            listaLancamentos = new List<LancamentoPixIncluidoPagBbV12>();
            listaErrosLote = new List<ErroDoLotePixPagBbV12>();
        }
        public string idLote { get; set; }
        public string numeroLote { get; set; }
        public string estadoRequisicao { get; set; }
        public List<LancamentoPixIncluidoPagBbV12> listaLancamentos { get; set; }
        public List<ErroDoLotePixPagBbV12> listaErrosLote { get; set; }
        public string JsonRetorno { get; set; }
    }
    public class RetornoSucessoLiberacaoLotePagBbV12
    {
        public string numeroLote { get; set; }
        public string estadoRequisicao { get; set; }
        public string mensagemRetorno { get; set; }
        public string JsonRetorno { get; set; }
    }
}
