/*
 * Fixed-length FileHelpers record for the 'Z' trailer that closes a CNAB 150 Sicredi file.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab150
{
    namespace Registro
    {
        #region Segmento Z
        
        /// <summary>
        /// Field widths add up to 150 characters: 1 + 6 + 17 + 126. Changing any width changes the
        /// record length. CodigoRegistro starts as "Z", so callers set only the totals.
        /// </summary>
        [FixedLengthRecord]
        public class BancoSicrediCob150SegmentoZTrailer
        {
            // BB1: Tipo Registro: 'Z'
            [FieldFixedLength(1)]
            [FieldAlign(AlignMode.Left, ' ')]
            public string CodigoRegistro = "Z";

            // BB2: Total de registros de saida no arquivo
            [FieldFixedLength(6)]
            [FieldAlign(AlignMode.Right, '0')]
            public string TotalRegistro;
         
            // BB3: Vlr total do arquivo
            [FieldFixedLength(17)]
            [FieldConverter(typeof (TwoDecimalsConverter))]
            [FieldAlign(AlignMode.Right,'0')]
            public decimal ValorTotalRegistroArquivo;
         
            // BB4: Brancos
            [FieldFixedLength(126)]            
            [FieldAlign(AlignMode.Right,' ')]
            public string Brancos;
        }
        #endregion
    }
}
