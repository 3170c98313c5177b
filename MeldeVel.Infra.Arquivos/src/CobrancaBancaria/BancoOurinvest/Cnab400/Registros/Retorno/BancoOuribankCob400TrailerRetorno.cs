/*
 * Maps the 400-column type-9 closing line of the CNAB 400 return file through FileHelpers'
 * fixed-length attributes: counts and amounts grouped by kind of occurrence, then the record
 * sequence. Every field is a string, so nothing is parsed as a number, and amounts keep their
 * leading zeros exactly as written. Declaration order and widths fix each column, so changing any
 * width moves everything after it.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOurinvest.Cnab400.Registros.Retorno
{
    /// <summary>
    /// ExactLength rejects any line whose length is not the 400-character sum of the widths.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoOuribankCob400TrailerRetorno
    {
        /// <summary>
        /// The initializers "9", "01" and "237" are what a newly built record writes; reading
        /// replaces them.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "9";
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Operacao;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeServico = "01";
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco = "237";
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left)]
        public string Brancos1;
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TitulosCobrancaSimples;
        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TotalCobrancaSimples;
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left)]
        public string AvisoBancario1;
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left)]
        public string Brancos2;
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeEntrada;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorTituloEntrada;
        /// <summary>
        /// AlignMode.Left with '0' means zeros are added after the value when writing, while
        /// right-aligned fields such as QuantidadeEntrada get their zeros in front.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, '0')]
        public string ValorRegistroLiquidacao;
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, '0')]
        public string QuantidadeLiquidacao;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, '0')]
        public string ValorRegistroOcorrencia;
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeBaixas;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorRegistroBaixa;
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, '0')]
        public string QuantidadeTituloCancelado;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, '0')]
        public string ValorTitulosCancelados;
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, '0')]
        public string QuantidadeTituloAlterado;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, '0')]
        public string ValorTitulosAlterado;
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, '0')]
        public string QuantidadeTituloAbatimento;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, '0')]
        public string ValorTitulosAbatimento;
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, '0')]
        public string QuantidadeTituloProtesto;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, '0')]
        public string ValorTitulosProtesto;
        /// <summary>
        /// The filler's width keeps the split-payment totals and the sequence at their fixed
        /// columns.
        /// </summary>
        [FieldFixedLength(174)]
        [FieldAlign(AlignMode.Left)]
        public string Brancos4;
        /// <summary>
        /// The split-payment amount occupies columns 363–377, followed by its count at 378–385.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ValorTitulosRateio;
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeTituloRateio;
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right)]
        public string Brancos5;
        /// <summary>
        /// Columns 395–400, kept as text like every other field in this record.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistro;
    }
}
