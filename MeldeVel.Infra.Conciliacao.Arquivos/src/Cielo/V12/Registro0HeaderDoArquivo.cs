using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V14;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V12
{
    /// <summary>
    /// Registro 0 – Header do Arquivo of the Cielo files of up to version 012. The header has the fields of
    /// version 014 in the same places (the layout version at offset 70); the type tells the version.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Registro0HeaderDoArquivo : Registro0HeaderDoArquivoV14
    {
    }
}
