using FileHelpers;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Itau.Cnab160.Registros
{
    /// <summary>
    /// Header of the 160-column credit statement: the account and the generation date (ddMMyy).
    /// Columns 22 and 23 hold the record type, "0" for the header.
    /// </summary>
    [FixedLengthRecord]
    public class ExtratoCnab160ItauHeaderArquivo
    {
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string Zeros;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacAgenciaConta;
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string TipoDeRegistro = "0";
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string DataDeGeracao;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(101)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
    }
}
