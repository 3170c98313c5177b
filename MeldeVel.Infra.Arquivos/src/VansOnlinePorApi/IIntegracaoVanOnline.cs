/*
 * An IProcessoOnline for a VAN, adding the agency, account, accounts list, date range and VAN
 * process kind, and exposing its ArquivoVan items through a getter-only list.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi
{
    public interface IIntegracaoVanOnline : IProcessoOnline
    {
        string Agencia { get; set; }
        string ContaBancaria { get; set; }
        ProcessoVanEnum ProcessoVan { get; set; }
        List<ArquivoVan> ArquivosVan { get; }
        DateTime DataInicial { get; set; }
        DateTime DataFinal { get; set; }
        List<IIdentificacaoDaContaCorrente> Contas { get; set; }
    }
}
