/*
 * Defines the V760 header shapes: a file header with processing data, the layout version and one
 * client, and a per-client header naming matrix, branch and centralizing clients through the
 * shared ClienteFiservV760 type. It also defines the code-plus-description pair reused by the
 * sales records and the C/D adjustment markers.
 */
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Fiserv.V760
{
    public class ClienteFiservV760
    {
        public string code { get; set; }

        public string name { get; set; }

        public string document { get; set; }
    }

    public class CodigoDescricaoFiservV760
    {
        public string code { get; set; }
        public string description { get; set; }
    }

    public class FiservHeaderArquivoV760
    {
        /// <summary>
        /// Every field here is kept as raw text, dates and numbers included; these classes parse
        /// nothing.
        /// </summary>
        public string recordType { get; set; }
        public string processingDate { get; set; }
        public string acquiringName { get; set; }
        public string fileTypeDescription { get; set; }
        public string fileNumber { get; set; }
        public ClienteFiservV760 client { get; set; }

        public string processingType { get; set; }
        public string fileLayoutVersion { get; set; }
        public string recordNumber { get; set; }
    }

    public class FiservHeaderMatrizV760
    {
        public string recordType { get; set; }
        public string processingDate { get; set; }
        /// <summary>
        /// The three clients share one shape and each stays null until assigned.
        /// </summary>
        public ClienteFiservV760 matrixClient { get; set; }
        public ClienteFiservV760 branchClient { get; set; }
        public ClienteFiservV760 centralizingClient { get; set; }
        public string recordNumber {get;set;}
    }

    public class FiservTipoAjusteV760
    {
        public const string AjusteCredito = "C";
        public const string AjusteDebito = "D";
    }
}
