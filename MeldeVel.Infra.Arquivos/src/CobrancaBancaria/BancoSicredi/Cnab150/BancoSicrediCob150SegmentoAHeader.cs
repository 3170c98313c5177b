using System;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab150
{
    namespace Registro
    {
        #region Cobrança A

        /// <summary>
        /// Header record of the 150-position file. The widths add up to 1+1+20+20+3+20+8+6+2+17+52
        /// = 150. Changing any width shifts every field after it, so the total must stay at 150.
        /// </summary>
        [FixedLengthRecord]
        public class BancoSicrediCob150SegmentoAHeader
        {
            // BB1: Tipo do registro: 'A'
            [FieldFixedLength(1)]
            [FieldAlign(AlignMode.Left, ' ')]
            public string CodigoRegistro = "A";

            // BB2: Código de Remessa: 1-Remessa 
            [FieldFixedLength(1)]
            [FieldAlign(AlignMode.Right, '0')]
            public int CodigoRemessa;

            // BB3 : Nº do convenio: 20 bytes 
            [FieldFixedLength(20)]
            [FieldAlign(AlignMode.Left)]
            public string Convenio;

            //BB4: Nome do Beneficiario 'Cedente : 20 bytes
            [FieldFixedLength(20)]
            [FieldAlign(AlignMode.Left)]
            public string NomeDaEmpresa;
            // - Fixo: '748'
            [FieldFixedLength(3)]
            [FieldAlign(AlignMode.Right, '0')]
            public string Banco;
         
            // - Fixo: "SICREDI          "
            [FieldFixedLength(20)]
            [FieldAlign(AlignMode.Left)]
            public string NomeDoBanco;
           
            // - Gerar com a data atual 8 bytes 
            [FieldFixedLength(8)]
            [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
            public DateTime DataGeracao;

            // - Zeros: '000000'
            [FieldFixedLength(6)]
            [FieldAlign(AlignMode.Right, '0')]
            public string NumeroRemessa;
          
            // - Fixo: '01'
            [FieldFixedLength(2)]
            [FieldAlign(AlignMode.Right, '0')]
            public string LayoutArquivo;

            // - Fixo: "COBRANÇA         "
            [FieldFixedLength(17)]
            [FieldAlign(AlignMode.Left)]
            public string IdentificacaoServico;
         
            // BB18: uso exclsivo da emilcobre 
            [FieldFixedLength(52)]
            [FieldAlign(AlignMode.Right, ' ')]
            public string Brancos;            
        }
        #endregion
    }
}
