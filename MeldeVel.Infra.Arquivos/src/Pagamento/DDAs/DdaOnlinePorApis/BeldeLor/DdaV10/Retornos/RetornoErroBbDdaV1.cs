/*
 * Holds an error response from the DDA API in either of two key spellings. Codigo, Mensagem and
 * Ocorrencia return their own value when not blank, otherwise StatusCode, Message and Error.
 * RetornoDdaOnlineBbV10 reads Erros, Codigo and Mensagem to build its exception text, and
 * ErroToken to decide on token renewal.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BeldeLor.DdaV10.Retornos
{
    public class RetornoErroBbDdaV1
    {
        private string _codigo;
        private string _mensagem;
        private string _ocorrencia;
        private List<RetornoErroBbDdaV1> _erros;
        private List<RetornoErroBbDdaV1> _errors;

        /// <summary>
        /// Both lists start empty, so a body without either list key still leaves Erros non-null
        /// for the caller's Any().
        /// </summary>
        public RetornoErroBbDdaV1()
        {
            _errors = new List<RetornoErroBbDdaV1>();
            Erros = new List<RetornoErroBbDdaV1>();
            Errors = new List<RetornoErroBbDdaV1>();
        }

        public string StatusCode { get; set; }
        public string Error { get; set; }
        public string Message { get; set; }


        public string Codigo { get => !string.IsNullOrEmpty(_codigo?.Trim()) ? _codigo : this.StatusCode; set => _codigo = value; }
        public string Versao { get; set; }
        public string Mensagem { get => !string.IsNullOrEmpty(_mensagem?.Trim()) ? _mensagem : this.Message; set => _mensagem = value; }
        public string Ocorrencia { get => !string.IsNullOrEmpty(_ocorrencia?.Trim()) ? _ocorrencia : this.Error; set => _ocorrencia = value; }

        /// <summary>
        /// Erros and Errors each fall back to the other when null or empty, so either JSON key fills both
        /// views.
        /// </summary>
        public List<RetornoErroBbDdaV1> Erros { get => _erros?.Count > 0 || this._errors == null ? _erros : this._errors; set => _erros = value; }
        public List<RetornoErroBbDdaV1> Errors { get => _errors?.Count > 0 || _erros == null ? _errors : _erros; set => _errors = value; }

        public bool ErroToken { get; set; }
    }
}
