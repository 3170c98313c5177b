/*
 * Column layout for the adjustment lines, those starting "2;". FileHelpers fills the public fields
 * in declaration order from the semicolon-separated columns, so reordering or removing a field
 * shifts every later column. All fields are strings and keep any double quotes until the reader's
 * conversion strips them.
 */
using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.SoftwareExpress.SiTef.V43
{
    [DelimitedRecord(";")]
    public class SoftwareExpressSiTefAjustesV43
    {
        /// <summary>
        /// Holds the "2" type code that made the selector choose this class.
        /// </summary>
        public String TipoDeRegistro;                  //NUMERO
        public String CodigoEstabelecimento;           //CARACTER
        public String DataAjuste;                      //DATA
        /// <summary>
        /// Stored as an absolute value in both ValorVenda and, through ValorLiquidoAjuste, in
        /// ValorAjuste.
        /// </summary>
        public String ValorAjuste;                     //NUMERO
        public String ValorLiquidoAjuste;              //NUMERO
        public String NumeroDoResumo;                  //NUMERO
        public String NumeroDoCartao;                  //CARACTER
        public String NumeroDoComprovante;             //NUMERO 
        public String DataVenda;                       //DATA
        /// <summary>
        /// "1" maps to a credit adjustment and any other value to a debit adjustment.
        /// </summary>
        public String CodigoMotivoAjuste;              //NUMERO
        public String DescricaoMotivoAjuste;           //CARACTER
        public String NumeroReferencia;                //CARACTER
        public String NumeroResumoOriginal;            //NUMERO
        public String MesReferencia;                   //DATA
        public String CodigoIdentRede;                 //CARACTER
        public String Banco;                           //NUMERO
        public String Agencia;                         //NUMERO
        public String ContaCorrente;                   //NUMERO
        public String ValorComissao;                   //NUMERO
        public String ValorTaxaServico;                //NUMERO
        public String CodLojaSiTef;                    //NUMERO
        public String NumeroResumoUnico;               //NUMERO
        public String SequencialRegistroArquivo;

    }


}
