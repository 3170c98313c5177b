using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.SoftwareExpress.SiTef.V43
{
    /// <summary>
    /// Trailer record, type code 9. The reader accepts it but takes no field from it. Columns map
    /// to fields in declaration order and are kept as text; the columns
    /// after the last named field are kept in Demais.
    /// </summary>
    [DelimitedRecord(";")]
    public class SoftwareExpressSiTefTrailerV43
    {
        public String TipoDeRegistro;

        [FieldOptional]
        [FieldArrayLength(0, 200)]
        public String[] Demais;
    }
}
