using System;
using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.SoftwareExpress.SiTef.V43
{
    /// <summary>
    /// Advanced transaction record, type code 200. Columns map to fields in declaration order and
    /// are kept as text; the columns
    /// after the last named field are kept in Demais.
    /// </summary>
    [DelimitedRecord(";")]
    public class SoftwareExpressSiTefTransacoesAntecipadasV43
    {
        public String TipoDeRegistro;
        public String CodigoLojaSiTef;
        public String DataVenda;
        public String HoraVenda;
        public String NsuSiTef;
        public String NumeroCartao;
        public String ValorBruto;
        public String CodigoAutorizacao;
        public String TipoProduto;
        public String MeioCaptura;
        public String SubtipoDaTransacao;

        [FieldOptional]
        [FieldArrayLength(0, 200)]
        public String[] Demais;
    }
}
