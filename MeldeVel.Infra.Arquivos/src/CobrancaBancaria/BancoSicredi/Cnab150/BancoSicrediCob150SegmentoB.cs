using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab150
{
    namespace Registro
    {
        #region Cobrança B

        /// <summary>
        /// Type B record. Its widths add up to 1+25+4+14+8+97+1 = 150. The 97-position filler is
        /// what brings the line to the full record length.
        /// </summary>
        [FixedLengthRecord]
        public class BancoSicrediCob150SegmentoB
        {
            // BB1: Tipo do registro: 'B'
            [FieldFixedLength(1)]
            [FieldAlign(AlignMode.Left, ' ')]
            public string CodigoRegistro = "B";

            // BB2: Identificação do cliente na empresa 
            [FieldFixedLength(25)]           
            [FieldAlign(AlignMode.Left, ' ')]
            public string IdClienteNaEmpresa;
           
            // BB3: Agencia do Cliente 
            [FieldFixedLength(4)]
            [FieldAlign(AlignMode.Right, '0')]            
            public string AgenciaDebito;

            // BB4: Id do cliente no banco             
            [FieldFixedLength(14)]
            [FieldAlign(AlignMode.Left, ' ')]
            public string IdClienteNoBanco;

            // BB5: Data do Vencimento
            [FieldFixedLength(8)]
            [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
            public DateTime DataMovimento;

            // BB6: Filler 
            [FieldFixedLength(97)]
            [FieldAlign(AlignMode.Right, ' ')]
            public string Brancos;

            // BB7: Código movimento: 0-Sem movimento
            [FieldFixedLength(1)]
            [FieldAlign(AlignMode.Right, '0')]
            public int CodigoDoMovimento;
        }
        #endregion
    }
}
