using System;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    /// <summary>
    /// One entry in the occurrence history of a Dda record.
    /// </summary>
    public class OcorrenciasDDA
    {
        public int Codigo { get; set; }

        public string Mensagem { get; set; }

        public int CodigoDoContrato { get; set; }

        public string UsuarioDoProcesso { get; set; }

        /// <summary>
        /// Time of the change; entries can be ordered by it to rebuild the history.
        /// </summary>
        public DateTime DataDeAlteracao { get; set; }

        /// <summary>
        /// Nome do Arquivo que está buscando a mensagem
        /// </summary>
        public string NomeDoArquivo { get; set; }

        /// <summary>
        /// Key of the Dda record this entry belongs to.
        /// </summary>
        public int CodigoDda { get; set; }
    }
}
