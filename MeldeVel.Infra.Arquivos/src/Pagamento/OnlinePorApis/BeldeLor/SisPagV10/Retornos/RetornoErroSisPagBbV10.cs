/*
 * Models an error response whose message and field-error list may arrive under either of two
 * names, with each getter falling back to the other.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    internal class RetornoErroSisPagBbV10
    {
        public string codigo { get; set; }
        private string _message;

        public string message
        {
            // If _message is null or empty, mensagem is returned instead, and it may itself be
            // null.
            get => !string.IsNullOrEmpty(this._message) ? this._message : this.mensagem;
            set => this._message = value;
        }

        public string mensagem { get; set; }
        private List<RetornoErroCampoSisPagBbV10> _erros;

        public List<RetornoErroCampoSisPagBbV10> Erros
        {
            get
            {
                // Erros and Errors mirror each other: each returns its own list, or the other's
                // list when its own is null. When both are set, each returns its own.
                if (this._erros == null && this._errors != null)
                {
                    return this._errors;
                }

                return this._erros;
            }
            set => this._erros = value;
        }

        private List<RetornoErroCampoSisPagBbV10> _errors;

        public List<RetornoErroCampoSisPagBbV10> Errors
        {
            get
            {
                if (this._errors == null && this._erros != null)
                {
                    return this._erros;
                }

                return this._errors;
            }
            set => this._errors = value;
        }

        public bool ErroToken { get; set; }
        public string JsonRetorno { get; set; }
    }
}
