/*
 * Gathers an error reply from the Justa payment-link API. Because replies name their fields
 * differently, codigo and mensagem fall back across several fields instead of holding one value,
 * and Erros collects itemized errors.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Justa.ApiLinkPagamento.Retornos
{
    public class ErroJustaLinkPagamento
    {
        public string Codigo { get; set; }
        public string Mensagem { get; set; }
    }
    public class RetornoErroJustaLinkPagamento
    {
        /// <summary>
        /// Erros starts as an empty list, so callers can add to it without a null check.
        /// </summary>
        public RetornoErroJustaLinkPagamento()
        {
            Erros = new List<ErroJustaLinkPagamento>();
        }
        private string _codigo;
        /// <summary>
        /// Uses _codigo when set, otherwise error, and passes numeric text through int: "007" gives
        /// "7", "E12" comes back unchanged, an empty error gives "", and a null error gives "0"
        /// because Convert.ToInt32 turns null into zero.
        /// </summary>
        public string codigo
        {
            get {
                int newCode;
                if (!string.IsNullOrEmpty(_codigo))
                {
                    try
                    {
                        newCode = System.Convert.ToInt32(_codigo);
                        return newCode.ToString();
                    }
                    catch { return _codigo; }
                }
                else
                {
                    try
                    {
                        newCode = System.Convert.ToInt32(error);
                        return newCode.ToString();
                    }
                    catch { return error; }
                }
            }
            set => _codigo = value;
        }

        private string _mensagem;
        public string mensagem
        {
            // The message comes from the first non-empty of _mensagem, error_description and
            // message, and may still be null.
            get => !string.IsNullOrEmpty(_mensagem) ? _mensagem : (!string.IsNullOrEmpty(error_description) ? error_description : message); 
            set => _mensagem = value;
        }
        public string error { get; set; }
        public string error_description { get; set; }
        public string message { get; set; }
        public string parametro;
        public bool ErroToken { get; set; }
        public List<ErroJustaLinkPagamento> Erros { get; set; }
    }
}
