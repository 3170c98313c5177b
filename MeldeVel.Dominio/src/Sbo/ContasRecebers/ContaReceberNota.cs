/*
 * Describes one document settled by an incoming payment, storing the document type as a
 * non-negative int and exposing it also as ObjetoDeDocumentoEnum.
 */
#region

using System.Collections.Generic;
using MeldeVel.Dominio.Sbo.Documentos;
#endregion

namespace MeldeVel.Dominio.Sbo.ContasRecebers
{
    public class ContaReceberNota
    {

        private int _tipoDocumento;

        public ContaReceberNota()
        {
            this.CamposDeUsuario = new Dictionary<string, object>();
        }
        public int DocumentoId { get; set; }
        public  int TipoDocumento {
            get { return _tipoDocumento; }
            // Stores the absolute value, so -13 is kept as 13; Math.Abs throws OverflowException
            // for int.MinValue.
            set { _tipoDocumento = System.Math.Abs(value); }
        }
        public ObjetoDeDocumentoEnum TipoDeDocumentoEnum  {
            // A plain cast from the stored int, so a number with no matching enum member still
            // comes back as an unnamed enum value.
            get { return (ObjetoDeDocumentoEnum) TipoDocumento; }
            set { TipoDocumento = (int)value; }
        }

        public int ParcelaId { get; set; }

        public decimal ValorDesconto { get; set; }

        public decimal ValorDescontoFc { get; set; }
        public decimal ValorPago { get; set; }

        public decimal ValorTotal { get; set; }

        /// <summary>
        /// Kept apart from ValorPago and ValorTotal as its own amount.
        /// </summary>
        public decimal ValorMotantePagamento { get; set; }

        public Dictionary<string, object> CamposDeUsuario { get; set; }
    }
}
