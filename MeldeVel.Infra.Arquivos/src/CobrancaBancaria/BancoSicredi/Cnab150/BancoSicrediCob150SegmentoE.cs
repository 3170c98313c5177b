using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab150
{
    namespace Registro
    {
        #region Cobrança E

        /// <summary>
        /// Type E record, the debit request. Its widths add up to 1+25+4+14+8+15+2+60+20+1 = 150.
        /// </summary>
        [FixedLengthRecord]
        public class BancoSicrediCob150SegmentoE
        {
            // BB1: Tipo do registro: 'E'
            [FieldFixedLength(1)]
            [FieldAlign(AlignMode.Left, ' ')]
            public string CodigoRegistro = "E";

            // BB2 Identificação do cliente na empresa
            [FieldFixedLength(25)]
            [FieldAlign(AlignMode.Left,' ')]
            public string IdClienteNaEmpresa;
          
            // BB3: Agencia do Cliente
            [FieldFixedLength(4)]
            [FieldAlign(AlignMode.Right, '0')]
            public string AgenciaDebito;

            // BB4: Id do cliente no banco
            [FieldFixedLength(14)]
            [FieldAlign(AlignMode.Left,' ')]
            public string IdDoClienteNoBanco;

            // BB5: Data do Vencimento
            [FieldFixedLength(8)]
            [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
            public DateTime DataVencimento;

            // BB6: Vlr a ser debitado
            [FieldFixedLength(15)]
            [FieldConverter(typeof(TwoDecimalsConverter))]
            [FieldAlign(AlignMode.Right, '0')]
            public decimal ValorDebito;

            // BB7: Tipo de moeda
            [FieldFixedLength(2)]
            [FieldAlign(AlignMode.Left, ' ')]
            public string Moeda;

            // BB8: Uso da empresa utilizar para debitar valores referentes a emissão de bloquetos.
            [FieldFixedLength(60)]
            [FieldAlign(AlignMode.Left, ' ')]
            public string UsoDaEmpresa;
         
            // BB9: filler
            [FieldFixedLength(20)]
            [FieldAlign(AlignMode.Left, ' ')]
            public string Brancos;

            // BB10: código do movimento: 0 Sem movimento - Habilitado a movimentação do arquivo
            [FieldFixedLength(1)]
            [FieldAlign(AlignMode.Right, '0')]
            public int CodigoDoMovimento;
        }
        #endregion
    }
}
