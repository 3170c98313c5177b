using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.SoftwareExpress.SiTef.V43
{
    /// <summary>
    /// Sale record, type code 1; its columns follow the credit record's (type 10), with the
    /// transaction subtype after the sub-product. Columns map to fields in declaration order, so
    /// the field order
    /// and count must follow the file layout exactly.
    /// </summary>
    [DelimitedRecord(";")]
    public class SoftwareExpressSiTefDetalhesVendaV43
    {
        /// <summary>
        /// All values are kept as text. Quotes are stripped after parsing, and numbers and dates
        /// are converted only at mapping time.
        /// </summary>
        public String TipoDeRegistro;                  //NUMERO
        public String IdentificadorTransacao;
        public String CodigoEstabelecimento;           //CARACTER
        public String DataVenda;                       //DATA
        public String NumeroResumo;                    //NUMERO
        public String NumeroComprovante;               //NUMERO 
        public String NsuSiTef;                        //NUMERO
        public String NumeroCartao;                    //CARACTER
        public String ValorBruto;                      //NUMERO
        public String TotalParcelas;                   //NUMERO
        public String ValorLiquido;                    //NUMERO
        public String ValorLiquidoOriginal;            //NUMERO
        public String DataCredito;                     //DATA
        public String DataCreditoOriginal;             //DATA
        /// <summary>
        /// Compared against zero to tell apart the installment payout operation types when the
        /// product is "C".
        /// </summary>
        public String NumeroDaParcela;                 //NUMERO
        public String TipoProduto;                     //CARACTER
        public String Captura;                         //CARACTER
        public String CodigoIdentRede;                 //CARACTER
        public String Banco;                           //NUMERO
        public String Agencia;                         //NUMERO
        public String ContaCorrente;                   //NUMERO
        /// <summary>
        /// This is the only credit column the reader tolerates as null, and a null here maps to a
        /// zero fee.
        /// </summary>
        public String ValorComissao;                   //NUMERO
        public String ValorTaxaServico;                //NUMERO
        public String CodLojaSiTef;                    //NUMERO
        public String CodigoAutorizacao;               //NUMERO
        public String CupomFiscal;                     //NUMERO
        public String CodigoBandeira;                  //NUMERO
        public String DataVendaSiTef;                  //DATA
        public String HoraVendaSiTef;                  //NUMERO
        public String Pdv;                             //CARACTER
        public String NumeroResumoUnico;               //CARACTER
        public String IndicaArquivoRecuperacao;        //NUMERO
        public String HoraVenda;                       //NUMERO
        public String MeioCaptura;                     //CARACTER
        /// <summary>
        /// This drives both the operation and the reconciliation type. "0" is normal, "1" is a
        /// reversal and "2" is an adjustment, while any other code is mapped as a cancellation.
        /// </summary>
        public String TipoLancamento;                  //CARACTER
        public String DataFiscal;                      //DATA
        public String NsuHostSiTef;                    //NUMERO
        /// <summary>
        /// Filler column. It is kept only so that the positions of the fields after it stay
        /// aligned.
        /// </summary>
        public String Brancos;
        public String TipoPlano;                       //NUMERO
        public String SubProduto;                      //CARACTER
        public String SubtipoDaTransacao;              //CARACTER
        public String DataCaptura;                     //DATA
        public String SequencialRegistroArquivo;

    }


}
