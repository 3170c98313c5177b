using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.SoftwareExpress.SiTef.V43
{
    /// <summary>
    /// Header record, type code 0: the file's creation date (yyyyMMdd) and its identification, a
    /// yyyyMMddHHmmss stamp. Columns map to fields in declaration order and are kept as text; the
    /// columns
    /// after the last named field are kept in Demais.
    /// </summary>
    [DelimitedRecord(";")]
    public class SoftwareExpressSiTefHeaderV43
    {
        public String TipoDeRegistro;
        public String DataDaCriacao;
        public String IdentificacaoArquivo;

        [FieldOptional]
        [FieldArrayLength(0, 200)]
        public String[] Demais;
    }
}
