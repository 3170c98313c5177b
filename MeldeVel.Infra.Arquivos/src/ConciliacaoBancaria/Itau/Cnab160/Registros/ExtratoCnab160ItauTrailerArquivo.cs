using FileHelpers;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Itau.Cnab160.Registros
{
    /// <summary>
    /// Trailer of the 160-column credit statement: the number of credits and their total. Columns
    /// 22 and 23 hold the record type, "99" for the trailer.
    /// </summary>
    [FixedLengthRecord]
    public class ExtratoCnab160ItauTrailerArquivo
    {
        [FieldFixedLength(21)][FieldAlign(AlignMode.Left, ' ')] public string Conta;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string TipoDeRegistro = "99";
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string QuantidadeDeRegistros;
        [FieldFixedLength(17)][FieldAlign(AlignMode.Right, '0')] public string ValorTotal;
        [FieldFixedLength(114)][FieldAlign(AlignMode.Left, ' ')] public string Brancos;
    }
}
