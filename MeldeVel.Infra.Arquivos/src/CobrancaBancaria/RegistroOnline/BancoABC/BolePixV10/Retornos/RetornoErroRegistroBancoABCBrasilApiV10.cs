namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoABC.BolePixV10.Retornos
{
    /// <summary>
    /// Error body from a registration call.
    /// </summary>
    public class RetornoErroRegistroBancoABCBrasilApiV10
    {
        public bool sucesso { get; set; } // false
        private string _mensagem;
        public string mensagem
        {
            // When the top-level message is null or empty, this falls back to the nested developer
            // message. It returns null when both are missing.
            get => string.IsNullOrEmpty(_mensagem) ? desenvolvedor?.mensagem : _mensagem;
            set => _mensagem = value;
        } // Esta solicitação não pode ser processada pelo sistema receptor
        /// <summary>
        /// May be absent from the response, hence the null-conditional in the message getter.
        /// </summary>
        public DesenvolvedorBancoABCBrasilApiV10 desenvolvedor { get; set; } // mensagem
        public bool ErroToken { get; set; } // Indica que o erro aconteceu por conta do token
    }

    public class DesenvolvedorBancoABCBrasilApiV10
    {
        public string codigoRetorno { get; set; } // 500
        public string mensagem { get; set; }
    }
}
