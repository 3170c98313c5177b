using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao
{
    /// <summary>
    /// Builds the web service origins of the card contracts, keyed by a string that starts with
    /// the consolidator's code and a dash.
    /// </summary>
    public interface IFabricaDeOrigemDeImportacaoDeCartao
    {
        Dictionary<string, OrigemDeImportacaoDeCartao> OrigensDeImportacaoDeCartao { get; }

        void MontaLista(TipoDeConciliacao tipoDeConciliacao);
    }
}
