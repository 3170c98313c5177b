/*
 * Pairs a document id with a document type, used as a lookup key.
 */
using System;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public class IdDoDocumento
    {
        private int _tipoDoDocumento;

        public int TipoDoDocumento
        {
            get => _tipoDoDocumento;
            // Math.Abs stores -17 as 17 and throws OverflowException for int.MinValue.
            set => _tipoDoDocumento = Math.Abs(value);
        }

        public int DocumentoId { get; set; }
    }
}
