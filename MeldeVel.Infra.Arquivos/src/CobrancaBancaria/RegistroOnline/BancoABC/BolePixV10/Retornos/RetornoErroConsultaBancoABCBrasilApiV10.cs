using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoABC.BolePixV10.Retornos
{
    /// <summary>
    /// Error body from a query call. The bank reports field errors as lists of messages keyed by
    /// the field name.
    /// </summary>
    public class RetornoErroConsultaBancoABCBrasilApiV10
    {
        /// <summary>
        /// Zero or more validation messages about the payment code that was sent. This may be null
        /// when the bank has no complaint about this field.
        /// </summary>
        public List<string> codigoPagamento { get; set; } // Identificação do código de pagamento, com no mínimo duas posições preenchidas com brancos ou com no mínimo dois zeros. O último caracter do código é um dígito verificador do código. Caso informado uma quantidade maior de caracteres, será validado os 44 primeiros dígitos da informação fornecida. O dígito verificador faz a composição do código de barras juntamente com as 42 (quarenta e duas) primeiras posições, de acordo com as regras específicas do INMETRO para esse tipo de documento. Se não preenchido o código de barras, o sistema verificará se o campo "protocolo" está preenchido e consultará na tabela as informações; caso esse campo também não esteja preenchido, será retornado a mensagem adequada para erro nas informações passadas.
        /// <summary>
        /// Zero or more validation messages about the protocol that was sent, used when no payment
        /// code is given.
        /// </summary>
        public List<string> protocolo { get; set; } // Identificação do protocolo do sistema com oito posições, atribuída no momento da efetivação do registro que será utilizada como indexador para acessar as informações do documento em outros momentos.
        /// <summary>
        /// Set locally rather than read from the bank's JSON, so the caller can tell token failures
        /// apart and get a new token.
        /// </summary>
        public bool ErroToken { get; set; } // Indica que o erro aconteceu por conta do token
        /// <summary>
        /// HTTP status of the failed call, filled in locally.
        /// </summary>
        public int StatusHttp { get; set; } // Status http que deve vim quando vem erro
        public string ConteudoResposta { get; set; } // Exception
    }
}
