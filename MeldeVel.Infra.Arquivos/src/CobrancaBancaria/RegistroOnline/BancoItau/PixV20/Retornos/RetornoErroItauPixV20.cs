/*
 * Models error responses from the bank's PIX API and covers two shapes: problem-details fields
 * with type, title, detail, status and violations, and OAuth-style error and error_description
 * fields. The codigo and mensagem properties merge these alternative shapes into one code and one
 * message, whatever form the response took.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixV20.Retornos
{
    public class ErroItauPixV20
    {
        public string Codigo { get; set; }
        public string Versao { get; set; }
        public string Mensagem { get; set; }
        public string Ocorrencia { get; set; }
    }

    public class ErroItauPixViolacoesV20
    {
        public string propriedade { get; set; }
        public string razao { get; set; }
        public string valor { get; set; }
    }

    public class RetornoErroItauPixV20
    {
        /// <summary>
        /// Both lists start empty, so callers can iterate them without null checks when a response
        /// omits them.
        /// </summary>
        public RetornoErroItauPixV20()
        {
            Erros = new List<ErroItauPixV20>();
            Violacoes = new List<ErroItauPixViolacoesV20>();
        }

        public string type { get; set; }
        public string title { get; set; }
        public string detail { get; set; }
        public string status { get; set; }
        public List<ErroItauPixViolacoesV20> Violacoes { get; set; }
        public string parametro;

        private string _codigo;
        public string codigo
        {
            get
            {
                // A stored code takes priority; numeric text is normalized, so "0042" becomes
                // "42", and non-numeric text is returned unchanged.
                if (!string.IsNullOrEmpty(_codigo))
                    try { return Convert.ToInt32((_codigo)).ToString(); } catch { return _codigo; }

                // Falls back to error; Convert.ToInt32 on a null string yields 0, so with neither
                // value set the code reads "0".
                try { return Convert.ToInt32((error)).ToString(); } catch { return error; }
            }
            set => _codigo = value;
        }



        private string _mensagem;

        public string mensagem
        {
            // Precedence is the explicitly set message, then error_description, then message,
            // which may itself be null.
            get => !string.IsNullOrEmpty(_mensagem) ? _mensagem 
                 : !string.IsNullOrEmpty(error_description) ? error_description : message;
            set => _mensagem = value;
        }

        public string error { get; set; }
        public string error_description { get; set; }
        public string message { get; set; }
        public bool ErroToken { get; set; }
        public List<ErroItauPixV20> Erros { get; set; }

    }

}
