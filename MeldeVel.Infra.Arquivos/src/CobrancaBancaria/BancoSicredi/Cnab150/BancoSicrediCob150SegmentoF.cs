using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab150
{
    namespace Registro
    {
        #region Cobrança F

        /// <summary>
        /// Type F record, the debit return. Its widths add up to 1+25+4+14+8+15+2+70+10+1 = 150.
        /// Unlike the E record, the date here is read as raw text, not converted to a DateTime.
        /// </summary>
        [FixedLengthRecord]
        public class BancoSicrediCob150SegmentoF
        {
            // BB1: Tipo do registro: 'F'
            [FieldFixedLength(1)]
            [FieldAlign(AlignMode.Left, ' ')]
            public string CodigoRegistro = "F";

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
            public string IdDoClienteNoBanco;

            // BB5: Data do Vencimento
            [FieldFixedLength(8)]
            [FieldAlign(AlignMode.Right, '0')]
            public string DataVencimento;

            // BB6: Vlr a ser debitado na conta corrente do pagador
            [FieldFixedLength(15)]
            [FieldConverter(typeof(TwoDecimalsConverter))]
            [FieldAlign(AlignMode.Right, '0')]
            public decimal ValorOriginalDebitado;

            // BB7: Código de Retorno
            [FieldFixedLength(2)]
            [FieldAlign(AlignMode.Right,'0')]
            public string CodigoDeRetorno;

            // BB8: Uso da empresa beneficiariav
            [FieldFixedLength(70)]
            [FieldAlign(AlignMode.Left,' ')]
            public string UsoDaEmpresa;
         
            // BB9: Brancos
            [FieldFixedLength(10)]
            [FieldAlign(AlignMode.Left,' ')]
            public string Brancos;

            // BB10: Codigo do movimento: 0 - sem movimento
            [FieldFixedLength(1)]
            [FieldAlign(AlignMode.Right, '0')]
            public int CodigoDoMovimento;
        }
        #endregion
    }
}
