/*
 * Models one field-level error, whose text may arrive in any of three properties; mensagem picks
 * whichever is filled.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10.Retornos
{
    internal class RetornoErroCampoSisPagBbV10
    {
        public string codigo { get; set; }

        private string _error_description { get; set; }

        public string error_description
        {
            get => _error_description;
            set => _error_description = value;
        }

        public string message { get; set; }

        private string _mensagem { get; set; }

        public string mensagem
        {
            // Example: with mensagem empty, error_description "x" and message "y", reading
            // mensagem yields "x".
            get => !string.IsNullOrEmpty(_mensagem) ? _mensagem : (!string.IsNullOrEmpty(_error_description) ? _error_description : message);
            set => _mensagem = value;
        }

        public string versao { get; set; }
        public string ocorrencia { get; set; }
    }
}
