/*
 * Lists the exact OFX header lines that the OFX reader's record selector treats as header records.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.PadraoOfx
{
    public class IndentificacaoHeader
    {     
        /// <summary>
        /// The empty-string entry makes blank lines count as header lines too.
        /// </summary>
        public static List<string> Cabecalhos = new List<string>() {
            "OFXHEADER:100",
            "DATA:OFXSGML",
            "VERSION:102",
            "SECURITY:NONE",
            "SECURITY:TYPE1",
            "ENCODING:USASCII",
            "CHARSET:1252",
            "COMPRESSION:NONE",
            "OLDFILEUID:NONE",
            "NEWFILEUID:NONE",
            "ENCODING:UTF-8",
            ""
        };
    }
}
