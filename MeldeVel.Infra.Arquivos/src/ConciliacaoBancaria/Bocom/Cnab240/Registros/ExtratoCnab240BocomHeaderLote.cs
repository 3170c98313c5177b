using FileHelpers;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoAsa.Cnab240.Registros;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Bocom.Cnab240.Registros
{
    /// <summary>
    /// Registro do extrato CNAB 240 do Bocom: o banco segue o extrato padrão posição a posição, então o
    /// registro tem os campos de ExtratoCnab240BancoAsaHeaderLote.
    /// </summary>
    [FixedLengthRecord]
    public class ExtratoCnab240BocomHeaderLote : ExtratoCnab240BancoAsaHeaderLote
    {
    }
}
