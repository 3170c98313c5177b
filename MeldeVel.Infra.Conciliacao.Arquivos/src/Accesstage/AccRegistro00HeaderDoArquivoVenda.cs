using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Accesstage
{
    /// <summary>
    /// Header line of the Accesstage sales file ("Vendas Conciliadas"), as the layout identification recognises it; the line is kept whole.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class AccRegistro00HeaderDoArquivoVenda
    {
        [FieldFixedLength(1000)]
        public string Registro;
    }
}
