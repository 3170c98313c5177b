/*
 * Maps each document type code to its description, and returns a new dictionary per call.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs.Dicionarios
{
    /// <summary>
    /// ESPTIDOC
    /// Espécie do Título
    /// </summary>
    public static class DdaEspecieDeTitulo
    {
        /// <summary>
        /// Entries 1 to 24 put a short abbreviation before the name; for example, 2 gives "DM
        /// Duplicata Mercantil". From 25 onward the entry carries only the name, so taking the text
        /// before the first space yields a word of the name, such as "Dívida" for 27.
        /// </summary>
        public static Dictionary<short, string> GetDdaEspecieDeTitulo()
        {
            // Leading zeros such as 01 are plain decimal literals in C#, not octal, so 08 and 09
            // are valid keys equal to 8 and 9. Codes 31 to 98 have no entry, and 99 is the
            // catch-all "Outros".
            return new Dictionary<short, string>
                   {
                        {01,"CH Cheque"}
                       ,{02,"DM Duplicata Mercantil"}
                       ,{03,"DMI Duplicata Mercantil p/ Indicação"}
                       ,{04,"DS Duplicata de Serviço"}
                       ,{05,"DSI Duplicata de Serviço p/ Indicação"}
                       ,{06,"DR Duplicata Rural"}
                       ,{07,"LC Letra de Câmbio"}
                       ,{08,"NCC Nota de Crédito Comercial"}
                       ,{09,"NCE Nota de Crédito a Exportação"}
                       ,{10,"NCI Nota de Crédito Industrial"}
                       ,{11,"NCR Nota de Crédito Rural"}
                       ,{12,"NP Nota Promissória"}
                       ,{13,"NPR Nota Promissória Rural"}
                       ,{14,"TM Triplicata Mercantil"}
                       ,{15,"TS Triplicata de Serviço"}
                       ,{16,"NS Nota de Seguro"}
                       ,{17,"RC Recibo"}
                       ,{18,"FAT Fatura"}
                       ,{19,"ND Nota de Débito"}
                       ,{20,"AP Apólice de Seguro"}
                       ,{21,"ME Mensalidade Escolar"}
                       ,{22,"PC Parcela de Consórcio"}
                       ,{23,"NF Nota Fiscal"}
                       ,{24,"DD Documento de Dívida"}
                       ,{25,"Cédula de Produto Rural"}
                       ,{26,"Warrant"}
                       ,{27,"Dívida Ativa de Estado"}
                       ,{28,"Dívida Ativa de Município"}
                       ,{29,"Dívida Ativa da União"}
                       ,{30,"Encargos condominiais"}
                       ,{99,"Outros"}
                   };
        }
    }
}
